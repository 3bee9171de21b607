/*
 * Holds a client socket handler and its message object together as receive state.
 */
using SocketServerLib.Message;

namespace SocketServerLib.SocketHandler
{
    public class ReceiveMessageStateObject
    {
        public AbstractTcpSocketClientHandler Handler { get; set; }
        public AbstractMessage Message { get; set; }
    }
}
