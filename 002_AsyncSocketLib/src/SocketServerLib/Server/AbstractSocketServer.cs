/*
 * Runs a TCP accept loop and keeps a registry of live clients. Init stores the end point and must
 * precede StartUp, which binds, listens and arms the first accept. Each accept callback builds a
 * handler through the subclass's GetHandler, registers it, forwards its messages and re-arms the
 * accept. Handlers leave the registry through OnClose when they close, and Shutdown closes the
 * listener and then every registered handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using SocketServerLib.Message;
using SocketServerLib.SocketHandler;

namespace SocketServerLib.Server
{
    /// <summary>
    /// A connected client: its remote ip:port and its handler.
    /// </summary>
    public class ClientInfo
    {
        public string ClientUID { get; set; }
        public AbstractTcpSocketClientHandler TcpSocketClientHandler { get; set; }
    }

    /// <summary>
    /// Accepts TCP clients on one end point and hands each to a handler of its own.
    /// </summary>
    public abstract class AbstractSocketServer : IDisposable
    {
        /// <summary>
        /// Keyed by handler so OnClose can remove an entry given only the handler; every access
        /// locks the dictionary because accept and close callbacks arrive on other threads.
        /// </summary>
        private readonly Dictionary<AbstractTcpSocketClientHandler, ClientInfo> clients = new Dictionary<AbstractTcpSocketClientHandler, ClientInfo>();
        private IPEndPoint endPoint;
        private Socket listener;

        public event ReceiveMessageDelegate ReceiveMessageEvent;
        public event SocketConnectionDelegate ConnectionEvent;
        public event SocketConnectionDelegate CloseConnectionEvent;

        protected abstract AbstractTcpSocketClientHandler GetHandler(Socket socket);

        public void Init(IPEndPoint localEndPoint)
        {
            endPoint = localEndPoint;
        }

        public void StartUp()
        {
            listener = new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            listener.Bind(endPoint);
            listener.Listen(100);
            listener.BeginAccept(AcceptCallback, listener);
        }

        private void AcceptCallback(IAsyncResult ar)
        {
            Socket server = (Socket)ar.AsyncState;
            Socket socket;
            try
            {
                socket = server.EndAccept(ar);
            }
            catch (ObjectDisposedException)
            {
                // Shutdown closes the listener, which makes the pending EndAccept throw
                // ObjectDisposedException; returning here ends the accept loop.
                return;
            }
            catch (SocketException)
            {
                return;
            }
            AbstractTcpSocketClientHandler handler = GetHandler(socket);
            handler.ReceiveMessageEvent += (h, m) => ReceiveMessageEvent?.Invoke(h, m);
            handler.CloseConnectionEvent += OnClose;
            lock (clients)
                clients[handler] = new ClientInfo() { ClientUID = socket.RemoteEndPoint.ToString(), TcpSocketClientHandler = handler };
            // Raised after registration and before StartReceive, so the client is already listed
            // when subscribers hear of it and no message comes before this event.
            ConnectionEvent?.Invoke(handler);
            handler.StartReceive();
            // Re-armed only after the handler is set up, so connections are accepted one after
            // another.
            server.BeginAccept(AcceptCallback, server);
        }

        private void OnClose(AbstractTcpSocketClientHandler handler)
        {
            lock (clients)
                clients.Remove(handler);
            CloseConnectionEvent?.Invoke(handler);
        }

        public ClientInfo[] GetClientList()
        {
            lock (clients)
                return clients.Values.ToArray();
        }

        public void Shutdown()
        {
            listener?.Close();
            listener = null;
            // Iterates a snapshot because each Close raises OnClose, which removes that client
            // from the dictionary while the loop runs.
            foreach (ClientInfo client in GetClientList())
                client.TcpSocketClientHandler.Close();
        }

        public void Dispose()
        {
            Shutdown();
        }
    }
}
