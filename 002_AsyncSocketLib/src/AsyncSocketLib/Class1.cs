using System;
using System.Text;
using System.Windows;
using System.Net;
using System.Linq;
using System.Management;

using SocketServerLib.Message;
using SocketServerLib.SocketHandler;
using AsyncClientServerLib.Client;
using AsyncClientServerLib.Message;
using AsyncClientServerLib.Server;
using SocketServerLib.Server;

using Network.Bonjour;

namespace AsyncSocketLib
{
    public class PELRAVELSocket
    {
        private Commands m_Cmd = null;
        public Commands CMD { get { return m_Cmd; } set { m_Cmd = value; } }

        private delegate void ClientSendMessageCallback(byte group, byte type, byte[] data);

        internal string ErrorMessage = "";

        public event SocketDebugEventHandler SocketDebugEvent;
        protected virtual void OnSocketDebug(SocketDebugEventArgs e)
        {
            if (SocketDebugEvent != null)
                SocketDebugEvent(this, e);
        }

        public event SocketSendMessageEventHandler SocketSendMessageEvent;
        protected virtual void OnSocketSendMessage(SocketSendMessageEventArgs e)
        {
            if (SocketSendMessageEvent != null)
                SocketSendMessageEvent(this, e);
        }

        private delegate void ExecuteMessageProcessingCallback(string clientIP, byte group, byte type, byte[] data);
        void ExecuteMessageProcessing(string clientIP, byte group, byte type, byte[] data)
        {
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(new ExecuteMessageProcessingCallback(ExecuteMessageProcessing), clientIP, group, type, data);
            }
            else
            {
                m_Cmd.ProcessReceivedMessage(clientIP, group, type, data);
            }
        }

        Guid m_ServerGuid = Guid.Empty;
        Guid m_ServerReceivedMessageGuid = Guid.Empty;
        Guid m_ClientGuid = Guid.Empty;

        public PELRAVELSocket()
        {

        }
       
        public void Init()
        {
            m_Cmd = new Commands();
            m_Cmd.InitCommands();

            m_Cmd.InitConn.SocketSendMessageEvent += Commands_SocketSendMessageEvent;

            m_Cmd.PerfMon.SocketSendMessageEvent += Commands_SocketSendMessageEvent;
            m_Cmd.SysTuner.SocketSendMessageEvent += Commands_SocketSendMessageEvent;
            m_Cmd.LedLight.SocketSendMessageEvent += Commands_SocketSendMessageEvent;
            m_Cmd.ScrShot.SocketSendMessageEvent += Commands_SocketSendMessageEvent;
            m_Cmd.RemoteControlParam.SocketSendMessageEvent += Commands_SocketSendMessageEvent;

            m_Cmd.InitConn.Data_ServerName = GetProductInfo();


            m_bonjourService = new Network.Bonjour.Service();

            Network.Dns.EndPoint endPoint = new Network.Dns.EndPoint();
            endPoint.DomainName = "local";
            endPoint.Port = 45599;
            endPoint.Addresses = Network.ZeroConf.ResolverHelper.GetEndPoint().Addresses;
            m_bonjourService.AddAddress(endPoint);
            m_bonjourService.Protocol = "_dragoncontrol._tcp.local.";
        }      
       
        void Commands_SocketSendMessageEvent(object sender, SocketSendMessageEventArgs e)
        {         
            if (e.IsSendFromServer)
                ServerSendMessage(e.ClientIP, e.Group, e.Type, e.Data);
            else
                ClientSendMessage(e.Group, e.Type, e.Data);
        }
   
        ~PELRAVELSocket()
        {
            if (m_ServerSocket != null)
                m_ServerSocket.Dispose();

            if (m_ClientSocket != null)
                m_ClientSocket.Dispose();
        }

        internal static string GetProductInfo()
        {
            string result = null;
            try
            {
                using (ManagementObjectSearcher Mo = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_ComputerSystem"))
                {
                    foreach (ManagementObject MyComputer in Mo.Get())
                    {
                        string model = Convert.ToString(MyComputer["Model"]);
                        string ownerName = Convert.ToString(MyComputer["PrimaryOwnerName"]);

                        if (model.Contains('/'))
                            model = model.Split('/')[0];
                        else if (model.Contains('\\'))
                            model = model.Split('\\')[0];

                        result = model + "(" + ownerName + ")";
                    }
                }
            }
            catch (ManagementException)
            { }

            return result;
        }




        #region "LAN - server side functions"

        AsyncClientServerLib.Server.BasicSocketServer m_ServerSocket = null;
        Network.Bonjour.Service m_bonjourService;
        public void StartServer(int port)
        {
            m_ServerGuid = Guid.NewGuid();
            m_ServerSocket = new AsyncClientServerLib.Server.BasicSocketServer();

            m_ServerSocket.ReceiveMessageEvent += server_ReceiveMessageEvent;
            m_ServerSocket.ConnectionEvent += server_ConnectionEvent;
            m_ServerSocket.CloseConnectionEvent += server_CloseConnectionEvent;

            m_ServerSocket.Init(new IPEndPoint(IPAddress.Any, port));
            m_ServerSocket.StartUp();

            m_bonjourService.Name = m_Cmd.InitConn.Data_ServerName;
            m_bonjourService.Name = "";

            foreach(IPAddress addr in m_bonjourService.Addresses[0].Addresses)
            {
                m_bonjourService.Name += addr.ToString() + ";";
            }
            
            m_bonjourService.Name += m_Cmd.InitConn.Data_ServerName;
            m_bonjourService.Name = m_bonjourService.Name.Replace('.', '_');
            m_bonjourService.HostName = m_bonjourService.Addresses[0].DomainName;
            m_bonjourService["ServerName"] = m_Cmd.InitConn.Data_ServerName;
            m_bonjourService["ServerIP"] = Network.ZeroConf.ResolverHelper.GetEndPoint().Addresses.Count > 0 ? Network.ZeroConf.ResolverHelper.GetEndPoint().Addresses[0].ToString() : "";
            m_bonjourService["ServerPort"] = port.ToString();

            try
            {
                m_bonjourService.Publish();
            }
            catch (Exception e)
            {
                OnSocketDebug(new SocketDebugEventArgs() { Message = "Bonjour service failed to start : " + e.Message });                
            }

            OnSocketDebug(new SocketDebugEventArgs() { Message = "Server Started at " + (Network.ZeroConf.ResolverHelper.GetEndPoint().Addresses.Count > 0 ? Network.ZeroConf.ResolverHelper.GetEndPoint().Addresses[0].ToString() : " null network interface ") });
        }

        public void StopServer()
        {

            if (m_ServerSocket != null)
            {
                m_ServerSocket.Shutdown();
                m_ServerSocket.Dispose();
                m_ServerSocket = null;                

                m_bonjourService.Stop();
              
                OnSocketDebug(new SocketDebugEventArgs() { Message = "Server Stopped" });
            }
        }
        
        void server_CloseConnectionEvent(AbstractTcpSocketClientHandler handler)
        {
            OnSocketDebug(new SocketDebugEventArgs() { Message = "A client is disconnected from the server" });
        }

        void server_ConnectionEvent(AbstractTcpSocketClientHandler handler)
        {
            string IPAddress = "A client is connected to the server from " + handler.ToString().Split(' ').Last();           
            OnSocketDebug(new SocketDebugEventArgs() { Message = IPAddress });
        }

        private void server_ReceiveMessageEvent(AbstractTcpSocketClientHandler handler, AbstractMessage message)
        {
            string clientIP = handler.ToString().Split(' ').Last();
            BasicMessage basicMessage = (BasicMessage)message;
            byte[] recvMsg = basicMessage.GetBuffer();
            byte[] msg = new byte[0];
            string result = "";
            // Each client's messages arrive on their own thread; the lock keeps one message's group
            // and type from being overwritten by another's before they are handed on.
            lock (m_ServerCmdLock)
            {
                if (recvMsg.Length >= 2)
                {
                    m_ServerCmdGroup = recvMsg[0];
                    m_ServerCmdtype = recvMsg[1];
                    msg = new byte[recvMsg.Length - 2];
                    Array.Copy(recvMsg, 2, msg, 0, recvMsg.Length - 2);
                    result = "" + m_ServerCmdGroup + ";" + m_ServerCmdtype + ";" + Encoding.UTF8.GetString(msg);
                }
                else
                {
                    m_ServerCmdGroup = 0xff;
                    m_ServerCmdtype = 0xff;
                    result = "Bad request: " + Encoding.UTF8.GetString(recvMsg);
                }
                OnSocketDebug(new SocketDebugEventArgs() { Message = "Recv : " + result + " from " + clientIP });
                ExecuteMessageProcessing(clientIP, m_ServerCmdGroup, m_ServerCmdtype, msg);
            }

        }

        readonly object m_ServerCmdLock = new object();
        byte m_ServerCmdGroup = 0xff;
        byte m_ServerCmdtype = 0xff;

        private delegate void ServerSendMessageCallback(string clientIP, byte group, byte type, byte[] data);
        public void ServerSendMessage(string clientIP, byte group, byte type, byte[] data)
        {
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(new ServerSendMessageCallback(ServerSendMessage), clientIP, group, type, data);
                return;
            }
     
            try
            {
                var client = m_ServerSocket.GetClientList();

                if (client.Length == 0)
                {
                    return;
                }

                AbstractTcpSocketClientHandler sendClient = null;
                if (!String.IsNullOrEmpty(clientIP))
                {
                    var clientInfo = client.FirstOrDefault(x => x.ClientUID.Contains(clientIP));
                    if (clientInfo != null)
                        sendClient = clientInfo.TcpSocketClientHandler;
                }

                if (sendClient == null || String.IsNullOrEmpty(clientIP))
                {
                    for (int j = 0; j < client.Length; j++)
                    {
                        sendClient = client[j].TcpSocketClientHandler;

                        byte[] data_raw = data;
                        byte[] msg = new byte[data_raw.Length + 2];
                        msg[0] = group;
                        msg[1] = type;
                        Array.Copy(data_raw, 0, msg, 2, data_raw.Length);
                        BasicMessage message = new BasicMessage(msg);
                        sendClient.SendAsync(message);

                        if (data.Length > 200)
                            OnSocketDebug(new SocketDebugEventArgs() { Message = "Send : " + group + " ; " + type + " ; data= " + data.Length + " bytes to " + sendClient.ToString() });
                        else
                            OnSocketDebug(new SocketDebugEventArgs() { Message = "Send : " + group + " ; " + type + " ; data= " + String.Join(",", data) + " = string (" + Encoding.UTF8.GetString(data) + ") to " + sendClient.ToString() });
                    }
                }
                else if (sendClient != null)
                {
                    byte[] data_raw = data;
                    byte[] msg = new byte[data_raw.Length + 2];
                    msg[0] = group;
                    msg[1] = type;
                    Array.Copy(data_raw, 0, msg, 2, data_raw.Length);
                    BasicMessage message = new BasicMessage(msg);
                    sendClient.SendAsync(message);

                    if (data.Length > 200)
                        OnSocketDebug(new SocketDebugEventArgs() { Message = "Send : " + group + " ; " + type + " ; data= " + data.Length + " bytes to " + sendClient.ToString() });
                    else
                        OnSocketDebug(new SocketDebugEventArgs() { Message = "Send : " + group + " ; " + type + " ; data= " + String.Join(",", data) + " = string (" + Encoding.UTF8.GetString(data) + ") to " + sendClient.ToString() });
                }

            }
            catch (Exception e)
            {
                OnSocketDebug(new SocketDebugEventArgs() { Message = e.Message });

            }

        }

        #endregion


        #region "LAN - client side functions"

      
        AsyncClientServerLib.Client.BasicSocketClient m_ClientSocket = null;

        public void StartClient(string ip, int port)
        {
            try
            {
                m_ClientGuid = Guid.NewGuid();
                m_ClientSocket = new AsyncClientServerLib.Client.BasicSocketClient();
                m_ClientSocket.ReceiveMessageEvent += client_ReceiveMessageEvent;
                m_ClientSocket.ConnectionEvent += client_ConnectionEvent;
                m_ClientSocket.CloseConnectionEvent += client_CloseConnectionEvent;
                m_ClientSocket.Connect(new IPEndPoint(IPAddress.Parse(ip), port));
            }
            catch (Exception e)
            {
                m_ClientSocket = null;
                OnSocketDebug(new SocketDebugEventArgs() { Message = "Client failed to connect : " + e.Message });
            }
        }

        public void CloseClient()
        {           
            if (m_ClientSocket != null )
            {
                m_ClientSocket.Close();
                m_ClientSocket.Dispose();
                m_ClientSocket = null;

                OnSocketDebug(new SocketDebugEventArgs() { Message = "Client disconnected." });
            }
        }

        private void client_CloseConnectionEvent(AbstractTcpSocketClientHandler handler)
        {
            OnSocketDebug(new SocketDebugEventArgs() { Message = "Client disconnected from remote server." });
        }

        private void client_ConnectionEvent(AbstractTcpSocketClientHandler handler)
        {
            OnSocketDebug(new SocketDebugEventArgs() { Message = "Client connected to remote server." });
        }

        private void client_ReceiveMessageEvent(AbstractTcpSocketClientHandler handler, AbstractMessage message)
        {
            BasicMessage basicMessage = (BasicMessage)message;
            byte[] recvMsg = basicMessage.GetBuffer();
            if (recvMsg.Length >= 2)
            {
                m_ClientCmdGroup = recvMsg[0];
                m_ClientCmdType = recvMsg[1];
                byte[] msg = new byte[recvMsg.Length - 2];
                Array.Copy(recvMsg, 2, msg, 0, recvMsg.Length - 2);
                string result = Encoding.UTF8.GetString(msg);
                
            }
            else
            {
                m_ClientCmdGroup = 0xff;
                m_ClientCmdType = 0xff;
                string result = "Bad request: " + Encoding.UTF8.GetString(recvMsg);
            }
            
        }

        public void ClientSendMessage(byte group, byte type, byte[] data)
        {
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(new ClientSendMessageCallback(ClientSendMessage), group, type, data);
            }
            else
            {
                byte[] msg;
                byte[] data_raw = data;
                msg = new byte[data_raw.Length + 2];
                msg[0] = group;
                msg[1] = type;
                Array.Copy(data_raw, 0, msg, 2, data_raw.Length);
                BasicMessage message = new BasicMessage(msg);
                m_ClientSocket.SendAsync(message);
            }
        }

        byte m_ClientCmdGroup = 0xff;
        byte m_ClientCmdType = 0xff;

        #endregion


      
    }



    public class Commands : PELRAVELSocket
    {
        public enum CmdGroup
        {
            InitiateConnection = 0,
            PerformanceMonitor = 1,
            SystemTuner = 2,
            LEDLight = 3,
            ScreenShot = 4,
            RemoteControlParameters = 5
        }

        public AsyncSocketLib.Command.InitiateConnection InitConn;
        public AsyncSocketLib.Command.PerformanceMonitor PerfMon;
        public AsyncSocketLib.Command.SystemTuner SysTuner;
        public AsyncSocketLib.Command.LEDLight LedLight;
        public AsyncSocketLib.Command.ScreenShot ScrShot;
        public AsyncSocketLib.Command.RemoteControlParameters RemoteControlParam;

        public Commands()
        {
        }

        public void InitCommands()
        {
            InitConn = new AsyncSocketLib.Command.InitiateConnection();

            PerfMon = new AsyncSocketLib.Command.PerformanceMonitor();
            SysTuner = new AsyncSocketLib.Command.SystemTuner();
            LedLight = new AsyncSocketLib.Command.LEDLight();
            ScrShot = new AsyncSocketLib.Command.ScreenShot();
            RemoteControlParam = new AsyncSocketLib.Command.RemoteControlParameters();
        }

        public void ProcessReceivedMessage(string clientIP, byte group, byte type, byte[] data)
        {
            switch ((CmdGroup)group)
            {
                case CmdGroup.InitiateConnection:
                    InitConn.ProcessReceivedMessage(clientIP, type, data);
                    break;
                case CmdGroup.PerformanceMonitor:
                    PerfMon.ProcessReceivedMessage(clientIP, type, data);
                    break;
                case CmdGroup.SystemTuner:
                    SysTuner.ProcessReceivedMessage(clientIP, type, data);
                    break;
                case CmdGroup.LEDLight:
                    LedLight.ProcessReceivedMessage(clientIP, type, data);
                    break;
                case CmdGroup.ScreenShot:
                    ScrShot.ProcessReceivedMessage(clientIP, type, data);
                    break;
                case CmdGroup.RemoteControlParameters:
                    RemoteControlParam.ProcessReceivedMessage(clientIP, type, data);
                    break;
                default:
                    OnSocketDebug(new SocketDebugEventArgs { Message = "Bad message format." });

                    break;
            }
        }


        public byte ConvertIntToBytes(int input, int returnIndex)
        {
            byte[] bytes = BitConverter.GetBytes(input);

            if (BitConverter.IsLittleEndian)
                Array.Reverse(bytes);

            return bytes[returnIndex];
        }

    }




}
