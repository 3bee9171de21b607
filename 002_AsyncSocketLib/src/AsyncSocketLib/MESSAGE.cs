using System;

namespace AsyncSocketLib
{
    public class SocketDebugEventArgs : EventArgs
    {
        public string Message { get; set; }
        public override string ToString()
        {
            return "SocketDebugEvent: " +
                   "Message=" + Message;
        }
    }
    /// <summary>
    /// Group, Type and Data hold a raw message; IsSendFromServer sends it from the server to
    /// ClientIP, else from the client.
    /// </summary>
    public class SocketSendMessageEventArgs : EventArgs
    {
        public string Message { get; set; }
        public string ClientIP { get; set; }
        public byte Group { get; set; }
        public byte Type { get; set; }
        public byte[] Data { get; set; }
        public bool IsSendFromServer { get; set; }
    }
}

namespace SocketServerLib.Message
{
    public class MessageException : Exception
    {
        //
        // 摘要:
        //     初始化 SocketServerLib.Message.MessageException 類別的新執行個體。
        //
        // 參數:
        //   message:
        //     傳達此例外狀況原因的訊息。
        public MessageException(string message)
            : base(message) { }
    }
}
