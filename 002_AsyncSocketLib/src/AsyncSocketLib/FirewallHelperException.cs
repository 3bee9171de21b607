using System;

namespace AsyncSocketLib
{
    /// <summary>
    /// Carries only a message, and no inner exception can be attached.
    /// </summary>
    public class FirewallHelperException : Exception
    {
        //
        // 摘要:
        //     初始化 AsyncSocketLib.FirewallHelperException 類別的新執行個體。
        //
        // 參數:
        //   message:
        //     傳達此例外狀況原因的訊息。
        public FirewallHelperException(string message)
            : base(message) { }
    }
}
