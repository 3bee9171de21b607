using System.Windows;
using GalvoZa.Libraries;

namespace GalvoZa.Controls.TuneMgr
{
    /// <summary>
    /// The machine's shift (performance) mode, applied through the local hardware service.
    /// </summary>
    public class Shift
    {
        /// <summary>
        /// The order of the five items in Shift_Control's lists.
        /// </summary>
        public enum ShiftType
        {
            Turbo = 0,
            Sport = 1,
            Comfort = 2,
            ECO = 3,
            User = 4
        }

        private ShiftType currentShiftType = (ShiftType)Properties.Settings.Default.ShiftTypeInAC;

        public ShiftType CurrentShiftType
        {
            get { return currentShiftType; }
            set
            {
                currentShiftType = value;
                Helpers.LocalService("shift/mode?set type " + (int)value);
            }
        }

        public bool IsDcMode { get; set; }

        public bool Is1T21_Mode { get; } = TuneMgr.Supports("1t21");

        public Visibility IsSupportShiftMode { get; } = TuneMgr.Supports("shift") ? Visibility.Visible : Visibility.Collapsed;
    }
}
