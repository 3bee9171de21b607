/*
 * Connects to one server over TCP and passes work through to a single handler. Connect opens a
 * blocking connection, wraps it in a BasicTcpSocketClientHandler and re-raises that handler's
 * receive and close events as this client's own. SendAsync and Close pass straight to that
 * handler, so Connect must run before SendAsync.
 */
using System;
using System.Net;
using System.Net.Sockets;
using AsyncClientServerLib.SocketHandler;
using SocketServerLib.Message;
using SocketServerLib.SocketHandler;

namespace AsyncClientServerLib.Client
{
    /// <summary>
    /// A client that connects to one server and exchanges BasicMessages with it.
    /// </summary>
    public class BasicSocketClient : IDisposable
    {
        private AbstractTcpSocketClientHandler handler;

        public event ReceiveMessageDelegate ReceiveMessageEvent;
        public event SocketConnectionDelegate ConnectionEvent;
        public event SocketConnectionDelegate CloseConnectionEvent;

        public void Connect(IPEndPoint remoteEndPoint)
        {
            Socket socket = new Socket(remoteEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            socket.Connect(remoteEndPoint);
            handler = new BasicTcpSocketClientHandler(socket);
            handler.ReceiveMessageEvent += (h, m) => ReceiveMessageEvent?.Invoke(h, m);
            handler.CloseConnectionEvent += h => CloseConnectionEvent?.Invoke(h);
            // ConnectionEvent fires before StartReceive, so subscribers hear of the connection
            // before the first message can arrive.
            ConnectionEvent?.Invoke(handler);
            handler.StartReceive();
        }

        public void SendAsync(AbstractMessage message)
        {
            handler.SendAsync(message);
        }

        public void Close()
        {
            // Does nothing before Connect, since handler is still null then.
            handler?.Close();
        }

        public void Dispose()
        {
            Close();
        }
    }
}
