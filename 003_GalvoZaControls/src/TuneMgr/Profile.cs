/*
 * Holds one saved profile's settings, serialized as part of the list in the profiles JSON file.
 */
namespace GalvoZa.Controls.TuneMgr
{
    /// <summary>
    /// One profile: TuneMgr.Profile[0] is the current status, 1 to 5 the user profiles.
    /// </summary>
    public class Profile
    {
        public string Name { get; set; }
        /// <summary>
        /// These default to empty so that joining the three keys leaves the unused ones out.
        /// </summary>
        public string Hotkey1 { get; set; } = "";
        public string Hotkey2 { get; set; } = "";
        public string Hotkey3 { get; set; } = "";
        /// <summary>
        /// Stored as the ShiftType number, which is Comfort (2) unless set.
        /// </summary>
        public int Shift { get; set; } = (int)GalvoZa.Controls.TuneMgr.Shift.ShiftType.Comfort;
        /// <summary>
        /// The theme number sent to the local service when the profile is applied.
        /// </summary>
        public int ColorTheme { get; set; }
        public int CPU_Core_1 { get; set; }
        public int CPU_Core_2 { get; set; }
        public int CPU_Core_3 { get; set; }
        public int CPU_Core_4 { get; set; }
        public int CPU_Core_5 { get; set; }
        public int CPU_Core_6 { get; set; }
        public int GPU_Core { get; set; }
        public int GPU_VRAM { get; set; }
        public bool Nahimic_VR { get; set; }
        public bool VR { get; set; }
    }
}
