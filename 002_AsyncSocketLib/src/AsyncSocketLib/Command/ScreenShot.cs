/*
 * Decodes screenshot messages from a client. A SSHOT_REQ becomes a TakeScreenShotEvent carrying
 * the client's IP and the text "SSHOT_REQ". An Error payload is reported as UTF-8 text through
 * OnSocketDebug, unknown types are reported as bad format, and SSHOT_RST is accepted and does
 * nothing.
 */
using System;
using AsyncSocketLib;

namespace AsyncSocketLib.Command
{
    /// <summary>
    /// TimeStamp and PictureData are left unset when ProcessReceivedMessage raises the event.
    /// ToString joins all four properties into one line for logging.
    /// </summary>
    public class TakeScreenShotEventArgs : EventArgs
    {
        public string TimeStamp { get; set; }
        public string PictureData { get; set; }
        public string ClientIP { get; set; }
        public string Message { get; set; }
        public override string ToString()
        {
            return "TakeScreenShot: TimeStamp=" + TimeStamp + 
                " ; PictureData=" + PictureData + 
                " ; ClientIP=" + ClientIP +
                " ; Message=" + Message;
        }
    }
    public class ScreenShot : Commands
    {
        public enum Type : int
        {
            SSHOT_REQ = 0x00,
            /// <summary>
            /// The result code is the request code plus 0x10, the same pairing used in
            /// RemoteControlParameters and SystemTuner.
            /// </summary>
            SSHOT_RST = 0x10,
            Error = 0xff
        }

        public String Data_ScrShot_TimeStamp = "";
        public String Data_ScrShot_PictureData = "";

        public event TakeScreenShotEventHandler TakeScreenShotEvent;

        protected virtual void OnTakeScreenShot(TakeScreenShotEventArgs e)
        {
            TakeScreenShotEventHandler takeScreenShotEvent = TakeScreenShotEvent;
            if (takeScreenShotEvent != null) takeScreenShotEvent(this, e);
        }

        public void ProcessReceivedMessage(string clientIP, byte type, byte[] data)
        {
            switch (type)
            {
                // The request payload is not read here, so data may be empty.
                case (byte)Type.SSHOT_REQ:
                        OnTakeScreenShot(new TakeScreenShotEventArgs()
                            {
                                ClientIP = clientIP,
                                Message = "SSHOT_REQ"
                            });
                    break;
                case (byte)Type.SSHOT_RST:
                    break;
                case (byte)Type.Error:
                    OnSocketDebug(new SocketDebugEventArgs()
                    {
                        Message = "ScreenShot:" + System.Text.Encoding.UTF8.GetString(data)
                    });
                    break;
                default:
                    OnSocketDebug(new SocketDebugEventArgs()
                    {
                        Message = "Bad message format."
                    });
                    break;
            }
        }
    }
}
