using System;
using System.Windows;
using System.Windows.Media;

namespace AsyncSocketLib.Command
{
    public class SetUpLEDEventArgs : EventArgs
    {
        public int Theme { set; get; }
        public int Brightness { set; get; }
        public int Color { set; get; }
        public string ClientIP { set; get; }
        public string Message { set; get; }

        public override string ToString()
        {
            return "SetUpLEDEvent: ClientIP=" + ClientIP + " ; Message=" + Message + " ; Theme=" + Theme + " ; Brightness=" + Brightness + " ; Color=" + Color;
        }

    }

    public class LEDLight : Commands
    {
        public enum Type
        {
            LED_PROF_NAME_REQ = 0x00,
            LED_PROF_NAME_RST = 0x10,
            LED_GET_SETTINGS_REQ =0x01,
            LED_GET_SETTINGS_RST = 0x11,
            LED_SET_SETTINGS_REQ = 0x02,
            LED_SET_SETTINGS_RST = 0x12,
            Error = 0xff
        }

        public int Data_Curr_Theme = 2;
        public int Data_Curr_Brightness = 3;
        public int Data_Curr_BrightnessType = 0;
        public int Data_Curr_Color = 0;

        public int Data_Set_Theme = 1;
        public int Data_Set_Brightness = 5;        
        public int Data_Set_Color = 0;

        public int Data_SetUpResult = 0;

        public int Data_Length_Of_Fixed_Part = 4;
        public int Data_Length_Of_Setting_Request = 3;

        public event SetUpLEDEventHandler SetUpLEDEvent;

        protected virtual void OnSetUpLED(SetUpLEDEventArgs e)
        {
            if (SetUpLEDEvent != null)
                SetUpLEDEvent(this, e);
        }

        public void ProcessReceivedMessage(string clientIP, byte type, byte[] data)
        {
            switch ((Type)type)
            {
                case Type.LED_PROF_NAME_REQ:
                    OnSetUpLED(new SetUpLEDEventArgs() { ClientIP = clientIP, Message = "LED_PROF_NAME_REQ" });

                    break;
                case Type.LED_GET_SETTINGS_REQ:
                    OnSetUpLED(new SetUpLEDEventArgs() { ClientIP = clientIP, Message = "LED_GET_SETTINGS_REQ" });

                    break;
                case Type.LED_SET_SETTINGS_REQ:
                    if (data.Length >= Data_Length_Of_Setting_Request)
                    {
                        Data_Set_Theme = ((int)data[0]);
                        Data_Set_Brightness = ((int)data[1]);
                        Data_Set_Color = ((int)data[2]);
                        OnSetUpLED(new SetUpLEDEventArgs() { Theme = Data_Set_Theme, Brightness = Data_Set_Brightness, Color = Data_Set_Color, ClientIP = clientIP, Message = "LED_SET_SETTINGS_REQ" });
                    }
                    else
                    {
                        OnSetUpLED(new SetUpLEDEventArgs() { ClientIP = clientIP, Message = "Missing data" });
                    }
                    break;
                case Type.LED_SET_SETTINGS_RST:
                    OnSocketSendMessage(new SocketSendMessageEventArgs() { IsSendFromServer = true, ClientIP = clientIP, Group = (byte)CmdGroup.LEDLight, Type = (byte)Type.LED_SET_SETTINGS_RST, Data = new byte[] { (byte)(Data_SetUpResult) }, Message = "" });
                    break;
                case Type.LED_PROF_NAME_RST:
                case Type.LED_GET_SETTINGS_RST:
                    break;
                case Type.Error:
                    OnSocketDebug(new SocketDebugEventArgs { Message = "LEDLight:" + System.Text.Encoding.UTF8.GetString(data)});
                    break;

                default:
                    OnSocketDebug(new SocketDebugEventArgs { Message = "Bad message format." });

                    break;
            }
        }

    }


}
