using System;
using System.Net;

namespace SocketServerLib.Message
{
    /// <summary>
    /// One frame on the wire: a 4-byte header holding the payload length in network byte order,
    /// then the payload.
    /// </summary>
    public abstract class AbstractMessage
    {
        public const int HeaderLength = 4;
        public const int MaxPayloadLength = 16 * 1024 * 1024;

        private readonly byte[] payload;

        protected AbstractMessage(byte[] payload)
        {
            this.payload = payload ?? throw new ArgumentNullException(nameof(payload));
        }

        /// <summary>
        /// The payload, without the header.
        /// </summary>
        public byte[] GetBuffer()
        {
            return payload;
        }

        /// <summary>
        /// The header followed by the payload, as it is sent.
        /// </summary>
        public byte[] GetFrame()
        {
            byte[] frame = new byte[HeaderLength + payload.Length];
            BitConverter.GetBytes(IPAddress.HostToNetworkOrder(payload.Length)).CopyTo(frame, 0);
            payload.CopyTo(frame, HeaderLength);
            return frame;
        }

        /// <summary>
        /// Reads the payload length from the header at offset; a length below zero or above
        /// MaxPayloadLength is a malformed header.
        /// </summary>
        public static int ReadPayloadLength(byte[] data, int offset)
        {
            int length = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(data, offset));
            if (length < 0 || length > MaxPayloadLength)
                throw new MessageException("Malformed message header: payload length " + length + ".");
            return length;
        }
    }
}
