using SocketServerLib.Message;

namespace AsyncClientServerLib.Message
{
    /// <summary>
    /// A frame whose payload is the raw bytes given.
    /// </summary>
    public class BasicMessage : AbstractMessage
    {
        public BasicMessage(byte[] payload)
            : base(payload) { }
    }
}
