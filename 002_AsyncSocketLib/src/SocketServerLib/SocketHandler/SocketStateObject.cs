using SocketServerLib.Message;

namespace SocketServerLib.SocketHandler
{
    // State object for receiving data from remote device.
    internal class SocketStateObject
    {
        /// <summary>
        /// One receive fills at most BufferSize (65535) bytes, so a larger message needs several
        /// reads.
        /// </summary>
        public AbstractTcpSocketClientHandler workHandler = null;
        // Size of receive buffer.
        public const int BufferSize = 65535;
        // Receive buffer.
        public byte[] buffer = new byte[BufferSize];
        // Received message.
        public AbstractMessage message = null;

        public byte[] pendingBuffer = null;
    }
}
