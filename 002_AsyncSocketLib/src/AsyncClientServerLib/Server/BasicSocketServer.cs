/*
 * Makes a concrete server by supplying the handler factory, so every accepted client's frames
 * arrive as BasicMessage objects.
 */
using System.Net.Sockets;
using AsyncClientServerLib.SocketHandler;
using SocketServerLib.Server;
using SocketServerLib.SocketHandler;

namespace AsyncClientServerLib.Server
{
    /// <summary>
    /// A server whose clients exchange BasicMessages.
    /// </summary>
    public class BasicSocketServer : AbstractSocketServer
    {
        protected override AbstractTcpSocketClientHandler GetHandler(Socket socket)
        {
            return new BasicTcpSocketClientHandler(socket);
        }
    }
}
