using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using AsyncClientServerLib.Client;
using AsyncClientServerLib.Message;
using AsyncClientServerLib.Server;
using AsyncSocketLib;
using SocketServerLib.Message;
using Xunit;

namespace GalvoZa.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own server from the
    /// constructor, and Dispose shuts it down.
    /// </summary>
    public class SocketTests : IDisposable
    {
        // Not the loopback address, so a client that ignores the address it is given finds no server.
        private static readonly IPAddress Address = IPAddress.Parse("127.0.0.2");
        private readonly BasicSocketServer server = new BasicSocketServer();
        /// <summary>
        /// Item1 holds the client text taken from the handler, and Item2 the payload bytes of one
        /// message.
        /// </summary>
        private readonly BlockingCollection<Tuple<string, byte[]>> received = new BlockingCollection<Tuple<string, byte[]>>();
        private readonly BlockingCollection<string> closed = new BlockingCollection<string>();
        private readonly int port;

        public SocketTests()
        {
            // Binding to port 0 lets the system choose a free port, and the probe is stopped so
            // the server can bind that same port.
            var probe = new TcpListener(Address, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The clientIP the app's receive handler derives from the handler.
            server.ReceiveMessageEvent += (h, m) => received.Add(Tuple.Create(h.ToString().Split(' ').Last(), ((BasicMessage)m).GetBuffer()));
            server.CloseConnectionEvent += h => closed.Add(h.ToString());
            server.Init(new IPEndPoint(Address, port));
            server.StartUp();
        }

        public void Dispose()
        {
            server.Shutdown();
            server.Dispose();
        }

        private Tuple<string, byte[]> Next()
        {
            // A message that never arrives fails the test after five seconds instead of blocking
            // it.
            Assert.True(received.TryTake(out var item, 5000), "no message arrived");
            return item;
        }

        [Fact]
        public void FramesArriveWholeAndApart()
        {
            using (var client = new TcpClient())
            {
                client.Connect(Address, port);
                var stream = client.GetStream();
                byte[] first = new BasicMessage(new byte[] { 2, 1, 7, 8, 9 }).GetFrame();
                // Writing three bytes, pausing, then writing the rest makes the server receive a
                // partial frame and wait for the remainder before raising one message.
                stream.Write(first, 0, 3);
                stream.Flush();
                System.Threading.Thread.Sleep(200);
                stream.Write(first, 3, first.Length - 3);
                var message = Next();
                Assert.Equal(new byte[] { 2, 1, 7, 8, 9 }, message.Item2);

                // Two frames joined in one write must still come out as two messages, in order.
                byte[] two = new BasicMessage(new byte[] { 0, 0 }).GetFrame().Concat(new BasicMessage(new byte[] { 5, 6, 1 }).GetFrame()).ToArray();
                stream.Write(two, 0, two.Length);
                Assert.Equal(new byte[] { 0, 0 }, Next().Item2);
                Assert.Equal(new byte[] { 5, 6, 1 }, Next().Item2);

                // The client text from the event must be the test client's local endpoint and must
                // appear in a ClientUID in the server's list.
                var found = server.GetClientList().FirstOrDefault(x => x.ClientUID.Contains(message.Item1));
                Assert.NotNull(found);
                Assert.Equal(client.Client.LocalEndPoint.ToString(), message.Item1);
            }
        }

        [Fact]
        public void BasicClientExchangesMessagesWithTheServer()
        {
            var replies = new BlockingCollection<byte[]>();
            using (var client = new BasicSocketClient())
            {
                client.ReceiveMessageEvent += (h, m) => replies.Add(((BasicMessage)m).GetBuffer());
                client.Connect(new IPEndPoint(Address, port));
                client.SendAsync(new BasicMessage(new byte[] { 0, 0, 65 }));
                Assert.Equal(new byte[] { 0, 0, 65 }, Next().Item2);

                // The only connected entry is this client, so sending through its handler checks
                // the server-to-client direction.
                server.GetClientList().Single().TcpSocketClientHandler.SendAsync(new BasicMessage(new byte[] { 0, 0x10, 66 }));
                Assert.True(replies.TryTake(out var reply, 5000));
                Assert.Equal(new byte[] { 0, 0x10, 66 }, reply);

                // Closing from the client side must raise the server's CloseConnectionEvent.
                client.Close();
                Assert.True(closed.TryTake(out _, 5000));
            }
        }

        [Fact]
        public void MalformedHeaderClosesTheConnection()
        {
            using (var client = new TcpClient())
            {
                client.Connect(Address, port);
                // The length field in this header is rejected, so the server closes the connection
                // and removes the client from its list.
                client.GetStream().Write(new byte[] { 0xff, 0xff, 0xff, 0xff, 1 }, 0, 5);
                Assert.True(closed.TryTake(out _, 5000));
                Assert.Empty(server.GetClientList());
                // ReadPayloadLength reads the length from the header at the given offset and
                // throws MessageException for a value it refuses.
                Assert.Throws<MessageException>(() => AbstractMessage.ReadPayloadLength(new byte[] { 0x7f, 0, 0, 0 }, 0));
            }
        }

        [Fact]
        public void StartClientConnectsToTheServer()
        {
            var socket = new PELRAVELSocket();
            var debug = new BlockingCollection<string>();
            socket.SocketDebugEvent += (s, e) => debug.Add(e.Message);

            // The address is passed as text, and the connection is reported only through
            // SocketDebugEvent.
            socket.StartClient(Address.ToString(), port);

            Assert.True(debug.TryTake(out var text, 5000));
            Assert.Equal("Client connected to remote server.", text);
            socket.CloseClient();
        }
    }
}
