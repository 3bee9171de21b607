/*
 * Each property reads and writes the base indexer under its own name. When no stored value exists,
 * the base converts the DefaultSettingValue text to the property type, so the booleans start
 * false, DC_ECO_Mode and ShiftTypeInAC start at 2 and the LED index at 0.
 */
using System.Configuration;

namespace GalvoZa.Properties
{
    /// <summary>
    /// The user's settings, kept by .NET in the user's profile; bound two-way from the panels and
    /// saved with Save().
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// One shared instance, wrapped by Synchronized so reads and writes from several threads
        /// lock the settings object.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool ActiveX_USB
        {
            // The indexer key must equal the property name, since the base class finds each
            // setting by name; the cast unboxes the stored value.
            get { return (bool)this["ActiveX_USB"]; }
            set { this["ActiveX_USB"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool ActiveX_DESK
        {
            get { return (bool)this["ActiveX_DESK"]; }
            set { this["ActiveX_DESK"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool VR_ONOFF
        {
            get { return (bool)this["VR_ONOFF"]; }
            set { this["VR_ONOFF"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool VR_Monitor
        {
            get { return (bool)this["VR_Monitor"]; }
            set { this["VR_Monitor"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool Nahimic_VR
        {
            get { return (bool)this["Nahimic_VR"]; }
            set { this["Nahimic_VR"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("2")]
        public int DC_ECO_Mode
        {
            // Also the starting value of DefualtSetting.Data.DC_ECO_Mode in the main window.
            get { return (int)this["DC_ECO_Mode"]; }
            set { this["DC_ECO_Mode"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("2")]
        public int ShiftTypeInAC
        {
            get { return (int)this["ShiftTypeInAC"]; }
            set { this["ShiftTypeInAC"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int SelectedLedProfileIndex
        {
            get { return (int)this["SelectedLedProfileIndex"]; }
            set { this["SelectedLedProfileIndex"] = value; }
        }

        /// <summary>
        /// Windows' power-saver plan.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("a1841308-3541-4fab-bc81-f71556f20b4a")]
        public string ECO_GUID
        {
            // Stored as text; callers get a string, not a Guid.
            get { return (string)this["ECO_GUID"]; }
            set { this["ECO_GUID"] = value; }
        }
    }
}
