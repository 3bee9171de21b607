/*
 * Owns one connected TCP socket and turns its byte stream into messages. StartReceive arms the
 * first asynchronous read. Each ReceiveCallback joins the leftover bytes with the new ones, cuts
 * out every whole frame and hands each payload to the subclass's GetMessageInstance. It then
 * raises ReceiveMessageEvent for each message, keeps the remainder and arms the next read.
 * SendAsync writes whole frames; a failure on either path or a zero-byte read leads to Close,
 * which raises CloseConnectionEvent only for its first caller.
 */
using System;
using System.Net.Sockets;
using SocketServerLib.Message;

namespace SocketServerLib.SocketHandler
{
    public delegate void ReceiveMessageDelegate(AbstractTcpSocketClientHandler handler, AbstractMessage message);
    public delegate void SocketConnectionDelegate(AbstractTcpSocketClientHandler handler);

    /// <summary>
    /// One connected socket. Received bytes are cut into frames; a frame split over several reads
    /// waits in SocketStateObject.pendingBuffer until it is whole.
    /// </summary>
    public abstract class AbstractTcpSocketClientHandler : IDisposable
    {
        private readonly Socket socket;
        private readonly string remote;
        private readonly object sendLock = new object();
        /// <summary>
        /// Set once under sendLock, so only the first Close call shuts the socket and raises the
        /// event.
        /// </summary>
        private bool closed;

        public event ReceiveMessageDelegate ReceiveMessageEvent;
        public event SocketConnectionDelegate CloseConnectionEvent;

        protected AbstractTcpSocketClientHandler(Socket socket)
        {
            this.socket = socket;
            // Captured at construction because RemoteEndPoint throws once the socket is closed,
            // and ToString still uses it after close.
            remote = socket.RemoteEndPoint.ToString();
        }

        /// <summary>
        /// Makes the message that a frame's payload carries.
        /// </summary>
        protected abstract AbstractMessage GetMessageInstance(byte[] payload);

        public void StartReceive()
        {
            // One state object serves the whole connection, carrying the read buffer and the
            // leftover bytes from one callback to the next.
            SocketStateObject state = new SocketStateObject() { workHandler = this };
            try
            {
                socket.BeginReceive(state.buffer, 0, SocketStateObject.BufferSize, SocketFlags.None, ReceiveCallback, state);
            }
            catch (Exception)
            {
                Close();
            }
        }

        private void ReceiveCallback(IAsyncResult ar)
        {
            SocketStateObject state = (SocketStateObject)ar.AsyncState;
            try
            {
                int read = socket.EndReceive(ar);
                // Zero bytes read means the peer closed its side.
                if (read == 0)
                {
                    Close();
                    return;
                }
                // Worked case: 2 leftover bytes plus 10 new ones make 12; if the header at 0 says
                // 5, the frame takes 4+5 = 9 bytes and offset becomes 9, and the 3 bytes left are
                // too few for a header, so they wait as pendingBuffer.
                byte[] pending = state.pendingBuffer ?? new byte[0];
                byte[] data = new byte[pending.Length + read];
                pending.CopyTo(data, 0);
                Array.Copy(state.buffer, 0, data, pending.Length, read);

                int offset = 0;
                while (data.Length - offset >= AbstractMessage.HeaderLength)
                {
                    int length = AbstractMessage.ReadPayloadLength(data, offset);
                    // The header is read but the payload is not yet complete: stop and keep the
                    // whole frame, header included, for the next read.
                    if (data.Length - offset - AbstractMessage.HeaderLength < length)
                        break;
                    byte[] payload = new byte[length];
                    Array.Copy(data, offset + AbstractMessage.HeaderLength, payload, 0, length);
                    offset += AbstractMessage.HeaderLength + length;
                    state.message = GetMessageInstance(payload);
                    ReceiveMessageEvent?.Invoke(this, state.message);
                }
                state.pendingBuffer = new byte[data.Length - offset];
                Array.Copy(data, offset, state.pendingBuffer, 0, state.pendingBuffer.Length);

                // The next read is armed only after every frame was raised, so one connection's
                // events arrive in order and never overlap.
                socket.BeginReceive(state.buffer, 0, SocketStateObject.BufferSize, SocketFlags.None, ReceiveCallback, state);
            }
            catch (Exception)
            {
                // A malformed header (MessageException) or a broken socket ends the connection.
                Close();
            }
        }

        public void SendAsync(AbstractMessage message)
        {
            byte[] frame = message.GetFrame();
            lock (sendLock)
            {
                socket.BeginSend(frame, 0, frame.Length, SocketFlags.None, SendCallback, null);
            }
        }

        private void SendCallback(IAsyncResult ar)
        {
            try
            {
                socket.EndSend(ar);
            }
            catch (Exception)
            {
                Close();
            }
        }

        public void Close()
        {
            lock (sendLock)
            {
                if (closed)
                    return;
                closed = true;
            }
            try
            {
                socket.Shutdown(SocketShutdown.Both);
            }
            catch (Exception)
            {
            }
            socket.Close();
            CloseConnectionEvent?.Invoke(this);
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Ends with the remote ip:port, which callers take as the client's address.
        /// </summary>
        public override string ToString()
        {
            return GetType().Name + " " + remote;
        }
    }
}
