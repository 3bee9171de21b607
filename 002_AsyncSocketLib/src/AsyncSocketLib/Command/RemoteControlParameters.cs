/*
 * Decodes remote-control messages from a client, keyed by a type byte, into public fields, and
 * raises RemoteControlParamEvent with the decoded values and the client's IP. POSITION payloads
 * carry a sub-type in data[0] followed by UTF-8 text "a;b", while the slide-control types carry
 * raw bytes. Decoded values stay in the fields between calls, so a later message that omits a byte
 * reports the earlier value. Malformed or unknown input is reported through OnSocketDebug from the
 * Commands base class and raises no RemoteControlParamEvent.
 */
using System;
using System.Text;
using AsyncSocketLib;

namespace AsyncSocketLib.Command
{
    public class RemoteControlParameters : Commands
    {
        /// <summary>
        /// Request codes run from 0x01 to 0x06, and each _RST code is its request plus 0x10.
        /// ProcessReceivedMessage accepts only POSITION, the requests and Error, so a received _RST
        /// code falls to the "Bad message format." branch.
        /// </summary>
        public enum Type : int
        {
            POSITION = 0x00,
            PPT_CTRL_CheckPptFile = 0x01,
            PPT_CTRL_CheckPptFile_RST = 0x11,
            PPT_CTRL_GetAllThumbs = 0x02,
            PPT_CTRL_GetAllThumbs_RST = 0x12,
            PPT_CTRL_GetAllNotes = 0x03,
            PPT_CTRL_GetAllNotes_RST = 0x13,
            PPT_CTRL_GetThumb = 0x04,
            PPT_CTRL_GetThumb_RST = 0x14,
            PPT_CTRL_GetNote = 0x05,
            PPT_CTRL_GetNote_RST = 0x15,
            PPT_CTRL_NAVIGATE = 0x06,
            PPT_CTRL_NAVIGATE_RST = 0x16,
            Error = 0xff
        }

        /// <summary>
        /// These are start coordinates from sub-type 0. int.TryParse writes its out argument even
        /// when it fails, so a failed parse leaves 0 in the field.
        /// </summary>
        public int Data_Pos_X;
        public int Data_Pos_Y;
        public int Data_Mobile_Width;
        public int Data_Mobile_Height;
        public int Data_Position_Type;
        public int Data_Start_Pos_X;
        public int Data_Start_Pos_Y;
        /// <summary>
        /// This is touch movement from sub-type 3, and it is stored already doubled.
        /// </summary>
        public int Data_Move_X;
        public int Data_Move_Y;

        /// <summary>
        /// This is the movement of the previous sub-type 3 message, copied before the new one is
        /// parsed. Sub-types 2 and 4 reset it to 0, and it is not placed in any event.
        /// </summary>
        public int Data_LastMovement_X;
        public int Data_LastMovement_Y;

        public string Data_PPT_Thumb;
        public string Data_PPT_Note;

        /// <summary>
        /// These are raw payload bytes, so each holds 0..255. They keep their last value when a
        /// payload is too short to carry them.
        /// </summary>
        public int Data_PPT_Navigation_Type;
        public int Data_PPT_Slide_Index;

        public int ConnectionResult;

        public event RemoteControlParamEventHandler RemoteControlParamEvent;

        /// <summary>
        /// The delegate is copied into a local before the null check, so a handler removed on
        /// another thread between the check and the call cannot lead to invoking null.
        /// </summary>
        protected virtual void OnRemoteControlParam(RemoteControlParamEventArgs e)
        {
            RemoteControlParamEventHandler remoteControlParamEvent = RemoteControlParamEvent;
            if (remoteControlParamEvent != null) remoteControlParamEvent(this, e);
        }

        /// <summary>
        /// type selects the branch, and clientIP is passed into every RemoteControlParamEvent
        /// raised.
        /// </summary>
        public void ProcessReceivedMessage(string clientIP, byte type, byte[] data)
        {
            byte[] tempdata;
            switch (type)
            {
                case (byte)Type.POSITION:
                    if (data.Length > 0)
                    {
                        Data_Position_Type = data[0];
                        // Sub-types 2 and 4 carry no coordinates. They clear the last movement and
                        // raise the event at once, skipping the text parse below.
                        if (Data_Position_Type == 2 || Data_Position_Type == 4)
                        {
                            Data_LastMovement_X = 0;
                            Data_LastMovement_Y = 0;
                            OnRemoteControlParam(new RemoteControlParamEventArgs()
                            {
                                PPT_CTRL_TYPE = type,
                                Position_TYPE = Data_Position_Type,
                                ClientIP = clientIP
                            });
                            return;
                        }
                        // This strips the sub-type byte and decodes the rest as UTF-8. Example:
                        // byte 0 followed by "120;45" gives Data_Position_Type 0 and str_dataList
                        // {"120","45"}. Fields past the second are ignored.
                        tempdata = new byte[data.Length - 1];
                        Array.Copy(data, 1, tempdata, 0, tempdata.Length);
                        string[] str_dataList = Encoding.UTF8.GetString(tempdata).Split(';'); //Position-X, Position-Y
                        switch (Data_Position_Type)
                        {
                            case 0://When it belongs to Start Move  Data {PositionType , Pos_X , Pos_Y}
                                // Both values must parse; otherwise a debug message is raised
                                // instead of the event. Example: "120;45" raises PositionX 120 and
                                // PositionY 45.
                                if (str_dataList.Length > 1 && int.TryParse(str_dataList[0], out Data_Pos_X) &&
                                    int.TryParse(str_dataList[1], out Data_Pos_Y))
                                {
                                    OnRemoteControlParam(new RemoteControlParamEventArgs()
                                    {
                                        PositionX = Data_Pos_X,
                                        PositionY = Data_Pos_Y,
                                        PPT_CTRL_TYPE = type,
                                        Position_TYPE = Data_Position_Type,
                                        ClientIP = clientIP
                                    });
                                }
                                else
                                    OnSocketDebug(new SocketDebugEventArgs()
                                    {
                                        Message = "Position data crashed."
                                    });
                                break;
                            case 1: //When it belongs to Mobile screen size Data {PositionType , Width , Height}
                                // Screen size only updates Data_Mobile_Width and
                                // Data_Mobile_Height. A valid payload raises no event, while a bad
                                // one is reported.
                                if (str_dataList.Length > 1 && int.TryParse(str_dataList[0], out Data_Mobile_Width) &&
                                    int.TryParse(str_dataList[1], out Data_Mobile_Height))
                                {
                                }
                                else
                                    OnSocketDebug(new SocketDebugEventArgs()
                                    {
                                        Message = "Mobile screen size data crashed."
                                    });
                                break;
                            case 3: //When it belongs to Touch move Data {PositionType , Pos_X , Pos_Y}
                                // The prior movement is saved before TryParse overwrites
                                // Data_Move_X and Data_Move_Y, which it does even when parsing
                                // fails.
                                Data_LastMovement_X = Data_Move_X;
                                Data_LastMovement_Y = Data_Move_Y;
                                if (str_dataList.Length > 1 && int.TryParse(str_dataList[0], out Data_Move_X) &&
                                    int.TryParse(str_dataList[1], out Data_Move_Y))
                                {
                                    // The client's values are doubled, so "5;-3" yields MovementX
                                    // 10 and MovementY -6.
                                    Data_Move_X *= 2;
                                    Data_Move_Y *= 2;
                                    OnRemoteControlParam(new RemoteControlParamEventArgs()
                                    {
                                        MovementX = Data_Move_X,
                                        MovementY = Data_Move_Y,
                                        PPT_CTRL_TYPE = type,
                                        Position_TYPE = Data_Position_Type,
                                        ClientIP = clientIP
                                    });
                                }
                                else
                                    OnSocketDebug(new SocketDebugEventArgs()
                                    {
                                        Message = "Position data crashed."
                                    });
                                break;
                            // Any other sub-type, such as 5, is reported and raises no event.
                            default:
                                OnSocketDebug(new SocketDebugEventArgs()
                                {
                                    Message = "Position data crashed."
                                });
                                break;
                        }
                    }
                    else
                        OnSocketDebug(new SocketDebugEventArgs()
                        {
                            Message = "Position data crashed."
                        });
                    break;
                case (byte)Type.PPT_CTRL_CheckPptFile:
                case (byte)Type.PPT_CTRL_GetAllThumbs:
                case (byte)Type.PPT_CTRL_GetAllNotes:
                case (byte)Type.PPT_CTRL_GetThumb:
                case (byte)Type.PPT_CTRL_GetNote:
                    // The single byte is the slide index. An empty payload raises the event with
                    // the index stored by an earlier message.
                    if (data.Length > 0)
                        Data_PPT_Slide_Index = data[0];
                    OnRemoteControlParam(new RemoteControlParamEventArgs()
                    {
                        PPT_CTRL_TYPE = type,
                        PPT_CTRL_SLIDE_INDEX = Data_PPT_Slide_Index,
                        ClientIP = clientIP
                    });
                    break;
                case (byte)Type.PPT_CTRL_NAVIGATE:
                    // data[0] is the navigation type and data[1] the slide index. Each is read
                    // only if present, so a one-byte payload keeps the previous slide index.
                    if (data.Length > 0)
                        Data_PPT_Navigation_Type = data[0];
                    if (data.Length > 1)
                        Data_PPT_Slide_Index = data[1];
                    OnRemoteControlParam(new RemoteControlParamEventArgs()
                    {
                        PPT_CTRL_TYPE = type,
                        PPT_CTRL_NAVIGATE_TYPE = Data_PPT_Navigation_Type,
                        PPT_CTRL_SLIDE_INDEX = Data_PPT_Slide_Index,
                        ClientIP = clientIP
                    });
                    break;
                // The payload is decoded as UTF-8 error text from the client.
                case (byte)Type.Error:
                    OnSocketDebug(new SocketDebugEventArgs()
                    {
                        Message = "RemoteControlParameters:" + Encoding.UTF8.GetString(data)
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
