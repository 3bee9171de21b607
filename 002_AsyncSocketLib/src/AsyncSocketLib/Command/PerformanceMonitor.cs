using System;
using System.Windows;

namespace AsyncSocketLib.Command
{
    public class PerfMonEventArgs : EventArgs
    {
        public string ClientIP { set; get; }
        public string Message { set; get; }

        public override string ToString()
        {
            return "PerfMonEvent: ClientIP=" + ClientIP + " ; Message=" + Message;
        }

    }

    public class PerformanceMonitor : Commands
    {
        public enum Type
        {
            PERF_DATA_REQ = 0x00,
            PERF_DATA_RST = 0x10,
            Error = 0xff
        }

        public int Data_CPU = 10;
        public int Data_GPU = 10;
        public int Data_Mem = 20;
        public int Data_Disk = 3;
        public int Data_Fan1 = 1553;
        public int Data_Fan2 = 1153;
        public int Data_CPUTemp = 51;
        public int Data_GPUTemp = 46;
        public int Data_PowerCon = 120;
        public int Data_FPS = 0;
        public string Data_PowerScheme = "High performance";
        public string Data_LAN = "0 bytes/s";
        public string Data_WiFi = "428 kb/s";
        public string Data_CPUClock = "3.96 Ghz";
        public string Data_CPUVcore = "1.17 V";
        public string Data_GPUCoreClock = "139 Mhz";
        public string Data_GPUVramClock = "405 MHz";

        public int Data_Length_Of_Fixed_Part = 12;


        public event PerfMonEventHandler PerfMonEvent;

        protected virtual void OnPerfMon(PerfMonEventArgs e)
        {
            if (PerfMonEvent != null)
                PerfMonEvent(this, e);
        }

        public void ProcessReceivedMessage(string clientIP, byte type, byte[] data)
        {
            switch ((Type)type)
            {
                case Type.PERF_DATA_REQ:
                    OnPerfMon(new PerfMonEventArgs() { ClientIP = clientIP, Message = "Received PERF_DATA_REQ" });

                    break;
                case Type.PERF_DATA_RST:
                    break;
                case Type.Error:
                    OnSocketDebug(new SocketDebugEventArgs { Message = "PerformanceMonitor:" + System.Text.Encoding.UTF8.GetString(data)});
                    break;

                default:
                    OnSocketDebug(new SocketDebugEventArgs { Message = "Bad message format." });

                    break;
            }
        }

    }


}
