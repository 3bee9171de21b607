using System;
using System.Windows;

namespace AsyncSocketLib.Command
{
    public class RemoteControlParamEventArgs : EventArgs
    {
        public string ClientIP { set; get; }
        public string Message { set; get; }
        public int PositionX { set; get; }
        public int PositionY { set; get; }
        public int PPT_CTRL_TYPE { set; get; }
        public int PPT_CTRL_NAVIGATE_TYPE { set; get; }
        public int PPT_CTRL_SLIDE_INDEX { set; get; }
        public int MovementX { set; get; }
        public int MovementY { set; get; }
        public int Position_TYPE { set; get; }

        public override string ToString()
        {
            return "RemoteControlParamEvent: ClientIP=" + ClientIP + " ; Message=" + Message + " ; Position= " + PositionX + ", " + PositionY;
        }

    }
}
