/*
 * Decodes system tuner messages from a client and passes them on as SetUpSystemTunerEvent, whose
 * Message names the request. Profile-name and get-settings requests carry no payload and raise the
 * event with only ClientIP and Message set. A set-settings request unpacks six bytes into the
 * Data_Set_ fields before raising the event, and a too-short one raises it with Message "Missing
 * data". ST_SET_SETTINGS_RST raises no tuner event; it returns Data_SetUpResult to the client, so
 * that field must be set before this type is processed.
 */
using System;
using AsyncSocketLib;

namespace AsyncSocketLib.Command
{
    /// <summary>
    /// For anything other than a complete ST_SET_SETTINGS_REQ, the int properties stay 0, so
    /// Message is what tells the cases apart.
    /// </summary>
    public class SetUpSystemTunerEventArgs : EventArgs
    {
        public int ProfileIndex { get; set; }
        public int ColorTheme { get; set; }
        public int LEDTheme { get; set; }
        public int ShiftMode { get; set; }
        public int FanMode { get; set; }
        public int Volume { get; set; }
        public string ClientIP { get; set; }
        public string Message { get; set; }
        public override string ToString()
        {
            return "SetUpSystemTunerEvent: " +
                   "ClientIP=" + ClientIP + 
                   " ; Message=" + Message + 
                   " ; ProfileIndex=" + ProfileIndex +
                   " ; ColorTheme=" + ColorTheme +
                   " ; LEDTheme=" + LEDTheme +
                   " ; ShiftMode=" + ShiftMode +
                   " ; FanMode=" + FanMode +
                   " ; Volume=" + Volume;
        }
    }
    public class SystemTuner : Commands
    {

        /// <summary>
        /// Each _RST code is its request plus 0x10.
        /// </summary>
        public enum Type : int
        {
            ST_PROF_NAME_REQ = 0x00,
            ST_PROF_NAME_RST = 0x10,
            ST_GET_SETTINGS_REQ = 0x01,
            ST_GET_SETTINGS_RST = 0x11,
            ST_SET_SETTINGS_REQ = 0x02,
            ST_SET_SETTINGS_RST = 0x12,
            Error = 0xff
        }
        #region Get

        /// <summary>
        /// Both are ';'-separated and hold five entries each as initialized.
        /// </summary>
        public String Data_ProfileNameList = "profile1;profile2;profile3;profile4;profile5";
        public String Data_ProfileShortcutList = "Left_Shift+A;Ctrl+1;Alt+2;Ctrl+Alt+S;Ctrl+Alt+Del";
        public int Data_Curr_ProfileIndex = 0xff;

        public int Data_Curr_ColorTheme = 0;
        public int Data_Curr_ColorTheme_ONOFF = 1;
        public int Data_Curr_LEDTheme = 0;
        public int Data_Curr_LEDThem_ONOFF = 1;
        public int Data_Curr_ShiftMode_ONOFF = 5;
        public int Data_Curr_ShiftMode = 1;
        public int Data_Curr_FanMode = 0;
        public int Data_Curr_Volume = 30;
        public int Data_Length_Of_Fixed_Part = 9;

        #endregion Get


        #region Set

        /// <summary>
        /// These are filled from bytes 0..5 of a ST_SET_SETTINGS_REQ payload, so each holds 0..255.
        /// They keep their old values when a request is too short.
        /// </summary>
        public int Data_Set_ProfileIndex = 0;
        public int Data_Set_ColorTheme = 0;
        public int Data_Set_LEDTheme = 0;
        public int Data_Set_ShiftMode = 0;
        public int Data_Set_FanMode = 0;
        public int Data_Set_Volume = 0;
        /// <summary>
        /// ST_SET_SETTINGS_RST sends this back as one byte. In the default unchecked context the
        /// cast keeps only the low 8 bits, so 256 would be sent as 0.
        /// </summary>
        public int Data_SetUpResult = 0;
        /// <summary>
        /// This is the minimum payload length for a set request, and it must match the six indexes
        /// read in ST_SET_SETTINGS_REQ. Longer payloads are accepted and their extra bytes are
        /// ignored.
        /// </summary>
        public int Data_Length_Of_Setting_Request = 6;
        #endregion Set



        public event SetUpSystemTunerEventHandler SetUpSystemTunerEvent;

        /// <summary>
        /// The delegate is copied to a local before the null check, so a concurrent unsubscribe
        /// cannot leave the call on null.
        /// </summary>
        protected virtual void OnSetUpSystemTuner(SetUpSystemTunerEventArgs e)
        {
            SetUpSystemTunerEventHandler setUpSystemTunerEvent = SetUpSystemTunerEvent;
            if (setUpSystemTunerEvent != null) setUpSystemTunerEvent(this, e);
        }

        public void ProcessReceivedMessage(string clientIP, byte type, byte[] data)
        {
            switch (type)
            {
                case (byte)Type.ST_PROF_NAME_REQ:
                    OnSetUpSystemTuner(new SetUpSystemTunerEventArgs()
                    {
                        ClientIP = clientIP,
                        Message = "ST_PROF_NAME_REQ"
                    });

                    break;
                case (byte)Type.ST_PROF_NAME_RST:
                    break;

                case (byte)Type.ST_GET_SETTINGS_REQ:
                        OnSetUpSystemTuner(new SetUpSystemTunerEventArgs()
                        {
                            ClientIP = clientIP,
                            Message = "ST_GET_SETTINGS_REQ"
                        });

                    break;

                case (byte)Type.ST_GET_SETTINGS_RST:
                    break;

                case (byte)Type.ST_SET_SETTINGS_REQ:
                    // Byte order is profile, color theme, LED theme, shift mode, fan mode, volume.
                    // Example: {2,1,0,1,0,50} raises ProfileIndex 2, ColorTheme 1, ShiftMode 1 and
                    // Volume 50.
                    if (data.Length >= Data_Length_Of_Setting_Request)
                    {
                        Data_Set_ProfileIndex = data[0];
                        Data_Set_ColorTheme = data[1];
                        Data_Set_LEDTheme = data[2];
                        Data_Set_ShiftMode = data[3];
                        Data_Set_FanMode = data[4];
                        Data_Set_Volume = data[5];
                        OnSetUpSystemTuner(new SetUpSystemTunerEventArgs()
                            {
                                ProfileIndex = Data_Set_ProfileIndex,
                                ColorTheme = Data_Set_ColorTheme,
                                LEDTheme = Data_Set_LEDTheme,
                                ShiftMode = Data_Set_ShiftMode,
                                FanMode = Data_Set_FanMode,
                                Volume = Data_Set_Volume,
                                ClientIP = clientIP,
                                Message = "ST_SET_SETTINGS_REQ"
                            });
                    }
                    else
                    {
                        // A short payload leaves the Data_Set_ fields unchanged and raises an
                        // event whose int values are all 0.
                        OnSetUpSystemTuner(new SetUpSystemTunerEventArgs()
                        {
                            ClientIP = clientIP,
                            Message = "Missing data"
                        });
                    }
    
                    break;

                case (byte)Type.ST_SET_SETTINGS_RST:
                    
                        // This case raises a send-message event rather than SetUpSystemTunerEvent:
                        // the server replies to that client with the set-up result.
                        OnSocketSendMessage(new SocketSendMessageEventArgs()
                        {
                            IsSendFromServer = true,
                            ClientIP = clientIP,
                            Group = (byte)CmdGroup.SystemTuner,
                            Type = (byte)Type.ST_SET_SETTINGS_RST,
                            Data = new byte[] { (byte)(Data_SetUpResult) },
                            Message = "ST_SET_SETTINGS_RST"
                        });
            
                    break;

                // The payload is decoded as UTF-8 error text from the client.
                case (byte)Type.Error:
                    OnSocketDebug(new SocketDebugEventArgs()
                    {
                        Message = "SystemTuner:" + System.Text.Encoding.UTF8.GetString(data)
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
