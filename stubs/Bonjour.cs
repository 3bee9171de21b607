// Stand-in for the Bonjour / zero-configuration library (Network.Bonjour, Network.Dns,
// Network.ZeroConf), which no package registry serves. Only what AsyncSocketLib calls. Publish
// checks that the service is complete and keeps it as published until Stop; it sends nothing on
// the network.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Network.Dns
{
    public class EndPoint
    {
        public string DomainName { get; set; }
        public int Port { get; set; }
        public IList<IPAddress> Addresses { get; set; } = new List<IPAddress>();
    }
}

namespace Network.ZeroConf
{
    public static class ResolverHelper
    {
        /// <summary>
        /// The IPv4 addresses of this machine's network interfaces that are up, loopback left out.
        /// </summary>
        public static Network.Dns.EndPoint GetEndPoint()
        {
            var addresses = NetworkInterface.GetAllNetworkInterfaces()
                .Where(i => i.OperationalStatus == OperationalStatus.Up && i.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .SelectMany(i => i.GetIPProperties().UnicastAddresses)
                .Select(a => a.Address)
                .Where(a => a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a))
                .ToList();
            return new Network.Dns.EndPoint() { Addresses = addresses };
        }
    }
}

namespace Network.Bonjour
{
    public class Service
    {
        private readonly Dictionary<string, string> properties = new Dictionary<string, string>();
        private bool published;

        public string Name { get; set; }
        public string HostName { get; set; }
        public string Protocol { get; set; }
        public IList<Network.Dns.EndPoint> Addresses { get; } = new List<Network.Dns.EndPoint>();

        /// <summary>
        /// A TXT record key; an unset key reads as null.
        /// </summary>
        public string this[string key]
        {
            get { return properties.TryGetValue(key, out var value) ? value : null; }
            set { properties[key] = value; }
        }

        public void AddAddress(Network.Dns.EndPoint endPoint)
        {
            Addresses.Add(endPoint);
        }

        public void Publish()
        {
            if (string.IsNullOrEmpty(Name))
                throw new InvalidOperationException("The service has no name.");
            if (string.IsNullOrEmpty(Protocol))
                throw new InvalidOperationException("The service has no protocol.");
            if (!Addresses.Any(a => a.Port > 0 && a.Port <= IPEndPoint.MaxPort))
                throw new InvalidOperationException("The service has no address with a port.");
            published = true;
        }

        public void Stop()
        {
            published = false;
        }
    }
}
