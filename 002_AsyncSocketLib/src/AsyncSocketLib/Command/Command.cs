using System;
using System.Text;
using System.Windows;

namespace AsyncSocketLib.Command
{
    public class InitConnEventArgs : EventArgs
    {
        public string ServerName { set; get; }
        public string ClientName { set; get; }
        public string ClientIP { set; get; }
        public string Message { set; get; }

        public override string ToString()
        {
            return "InitConnEvent: ServerName=" + ServerName + " ; ClientName=" + ClientName + " ; ClientIP=" + ClientIP + " ; Message=" + Message;
        }

    }

    public class InitiateConnection : Commands
    {
        public enum Type
        {
            SERVER_INFO_REQ = 0x00,
            SERVER_INFO_RST = 0x10,
            INIT_CONNECT = 0x01,
            INIT_CONNECT_RST = 0x11,
            Error = 0xff
        }

        public string Data_ServerName = "PELRAVEL NB"; 
        public string Data_ClientName = "PELRAVEL Mobile";
        public string Data_DragonCenterVersion = "1.1.1603.0901";
        public string Data_DragonDashboardVersion = "";

        public int ConnectionResult = 0;

        public event InitConnEventHandler InitConnEvent;

        protected virtual void OnInitConn(InitConnEventArgs e)
        {
            if (InitConnEvent != null)
                InitConnEvent(this, e);
        }

        public void ProcessReceivedMessage(string clientIP, byte type, byte[] data)
        {
            switch ((Type)type)
            {
                case Type.SERVER_INFO_REQ:
                    if (data.Length > 0)
                    {
                        string[] di = (Encoding.UTF8.GetString(data)).Split(';');
                        if (di.Length > 1)
                        {
                            Data_ClientName = (di[0]);
                            Data_DragonDashboardVersion = (di[1]);
                        }
                        else
                        {
                            Data_ClientName = (Encoding.UTF8.GetString(data));
                        }
                    }
                    OnSocketSendMessage(new SocketSendMessageEventArgs() { IsSendFromServer = true, ClientIP = clientIP, Group = (byte)CmdGroup.InitiateConnection, Type = (byte)Type.SERVER_INFO_RST, Data = Encoding.UTF8.GetBytes(Data_ServerName+";"+Data_DragonCenterVersion), Message = "" });
                    OnInitConn(new InitConnEventArgs() { ClientName = Data_ClientName, ServerName = Data_ServerName, ClientIP = clientIP });
                    break;
                case Type.INIT_CONNECT:
                    Data_ClientName = Encoding.UTF8.GetString(data);
                    OnSocketSendMessage(new SocketSendMessageEventArgs() { IsSendFromServer = true, ClientIP = clientIP, Group = (byte)CmdGroup.InitiateConnection, Type = (byte)Type.INIT_CONNECT_RST, Data = new byte[] { (byte)(1) }, Message = "" });

                    break;
                case Type.SERVER_INFO_RST:
                case Type.INIT_CONNECT_RST:
                    break;
                case Type.Error:
                    OnSocketDebug(new SocketDebugEventArgs { Message = "InitiateConnection:" + Encoding.UTF8.GetString(data) });

                    break;

                default:
                    OnSocketDebug(new SocketDebugEventArgs { Message = "Bad message format." });

                    break;
            }
        }

    }


}
