/*
 * Binds the framing handler to BasicMessage: the base class cuts out each whole frame and passes
 * its payload here, and this class wraps it unchanged.
 */
using System.Net.Sockets;
using AsyncClientServerLib.Message;
using SocketServerLib.Message;
using SocketServerLib.SocketHandler;

namespace AsyncClientServerLib.SocketHandler
{
    /// <summary>
    /// A connected socket whose frames are BasicMessages.
    /// </summary>
    public class BasicTcpSocketClientHandler : AbstractTcpSocketClientHandler
    {
        public BasicTcpSocketClientHandler(Socket socket)
            : base(socket) { }

        /// <summary>
        /// Called once per complete frame; a zero-length payload still yields a message.
        /// </summary>
        protected override AbstractMessage GetMessageInstance(byte[] payload)
        {
            return new BasicMessage(payload);
        }
    }
}
