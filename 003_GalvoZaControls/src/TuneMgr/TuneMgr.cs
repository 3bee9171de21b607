using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using GalvoZa.Controls.AppMgr;
using GalvoZa.Libraries;
using Newtonsoft.Json;

namespace GalvoZa.Controls.TuneMgr
{
    /// <summary>
    /// The tuning data source (resource TuneMgrDataSource): the profiles and their hotkeys, the
    /// shift mode, and what the machine supports, read from and applied through the local hardware
    /// service. Made when MainWindow is first created, which looks it up before its panels.
    /// </summary>
    public class TuneMgr : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private static readonly string profilesFile = FileProcess.CombinePath(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__, Constants.__FN_PROFILES__);

        public TuneMgr()
        {
            Profile = LoadProfiles();
            Shift_Data = new Shift();
            IsShiftDCMode = Supports("dcmode");
            IsSupportLED_UI = Supports("led") ? Visibility.Visible : Visibility.Collapsed;
            IsSupportOC = Supports("oc") ? Visibility.Visible : Visibility.Collapsed;
            IsSupport_CPU_OverClock = Supports("cpu_oc");
            Is_Support_GPU = Supports("gpu");
            VR_Visible = Supports("vr") ? Visibility.Visible : Visibility.Collapsed;
            Nahimic_VR_Setting = new NahimicVRSetting();
            Nahimic_VR_Visible = Nahimic_VR_Setting.IsEngineAvailable ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Asks the local hardware service whether the machine has a feature ("1" means yes).
        /// </summary>
        internal static bool Supports(string feature)
        {
            return Helpers.LocalService("tune/support?get " + feature) == "1";
        }

        #region Profiles

        /// <summary>
        /// [0] is the current status, [1] to [5] the user profiles.
        /// </summary>
        public List<Profile> Profile { get; }

        public List<Profile> UserProfiles
        {
            get { return Profile.GetRange(1, Profile.Count - 1); }
        }

        /// <summary>
        /// Each user profile's keys joined with no separator, as the keyboard hook builds them;
        /// HotkeyList[i] belongs to Profile[i + 1].
        /// </summary>
        public List<string> HotkeyList
        {
            get { return UserProfiles.Select(p => p.Hotkey1 + p.Hotkey2 + p.Hotkey3).ToList(); }
        }

        private string hotkeyCurrentProfile = "";
        public string HotkeyCurrentProfile
        {
            get { return hotkeyCurrentProfile; }
            set { hotkeyCurrentProfile = value; OnPropertyChanged(); }
        }

        private int profileIndex = -1;
        public int ProfileIndex
        {
            get { return profileIndex; }
            set { profileIndex = value; OnPropertyChanged(); }
        }

        private bool isProfileStatus;
        public bool IsProfileStatus
        {
            get { return isProfileStatus; }
            set { isProfileStatus = value; OnPropertyChanged(); }
        }

        private bool isPreviewStatus;
        public bool IsPreviewStatus
        {
            get { return isPreviewStatus; }
            set { isPreviewStatus = value; OnPropertyChanged(); }
        }

        private bool isSaveBtn;
        public bool IsSaveBtn
        {
            get { return isSaveBtn; }
            set { isSaveBtn = value; OnPropertyChanged(); }
        }

        private bool isCanEnableBtn;
        public bool IsCanEnableBtn
        {
            get { return isCanEnableBtn; }
            set { isCanEnableBtn = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Profile[0]; setting it applies its shift mode and colour theme and saves the profiles.
        /// </summary>
        public Profile DefauleStatusProfile
        {
            get { return Profile[0]; }
            set
            {
                Profile[0] = value;
                Apply(value);
                SaveProfiles();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Shows user profile i's hotkey as "Ctrl+Alt+1".
        /// </summary>
        public void ShortcutWord(int i)
        {
            Profile p = Profile[i + 1];
            HotkeyCurrentProfile = string.Join("+", new[] { p.Hotkey1, p.Hotkey2, p.Hotkey3 }.Where(k => !string.IsNullOrEmpty(k)));
        }

        /// <summary>
        /// Applies user profile i (Profile[i + 1]) and makes it the active one.
        /// </summary>
        public void FileCommand(int i)
        {
            Apply(Profile[i + 1]);
            IsProfileStatus = true;
            ProfileIndex = i;
        }

        /// <summary>
        /// Leaves the active user profile and applies the current status again.
        /// </summary>
        public void ResetProfileStatusFunction()
        {
            IsProfileStatus = false;
            ProfileIndex = -1;
            Apply(DefauleStatusProfile);
        }

        public void SaveProfiles()
        {
            FileProcess.FileExistence(profilesFile);
            File.WriteAllText(profilesFile, JsonConvert.SerializeObject(Profile));
        }

        private void Apply(Profile p)
        {
            Shift_Data.CurrentShiftType = (Shift.ShiftType)p.Shift;
            ColorTheme.SetColorThemeValue(p.ColorTheme);
        }

        private static List<Profile> LoadProfiles()
        {
            try
            {
                if (File.Exists(profilesFile))
                {
                    List<Profile> saved = JsonConvert.DeserializeObject<List<Profile>>(File.ReadAllText(profilesFile));
                    if (saved != null && saved.Count == 6)
                        return saved;
                }
            }
            catch (Exception ex)
            {
                Helpers.Log(ex.Message);
            }
            var profiles = new List<Profile> { new Profile { Name = "Current" } };
            for (int i = 1; i <= 5; i++)
                profiles.Add(new Profile { Name = "Profile " + i });
            return profiles;
        }

        #endregion

        #region Shift and power

        public Shift Shift_Data { get; }

        public bool IsShiftDCMode { get; }

        private string power_Options_GUID;
        /// <summary>
        /// Setting it makes the Windows power plan with this GUID the active one (powercfg).
        /// </summary>
        public string Power_Options_GUID
        {
            get { return power_Options_GUID; }
            set
            {
                power_Options_GUID = value;
                try
                {
                    using (Process.Start(new ProcessStartInfo("powercfg", "/setactive " + value) { CreateNoWindow = true, UseShellExecute = false }))
                    {
                    }
                }
                catch (Exception ex)
                {
                    Helpers.Log("powercfg failed. " + ex.Message);
                }
            }
        }

        #endregion

        #region Support

        /// <summary>
        /// The colour tool from AppManager's table of vendor tools is installed.
        /// </summary>
        public bool ExistsTrueColor
        {
            get { return AppManager.getPelravel_Description().Any(d => d.Item == "PELRAVEL True Color" && File.Exists(d.ImagePath)); }
        }

        private Visibility isSupportLED_UI;
        public Visibility IsSupportLED_UI
        {
            get { return isSupportLED_UI; }
            set { isSupportLED_UI = value; OnPropertyChanged(); }
        }

        public Visibility IsSupportOC { get; }

        public bool IsSupport_CPU_OverClock { get; }

        public bool IsSupport_X_Booost { get; set; }

        public bool Is_Support_GPU { get; }

        public Visibility VR_Visible { get; }

        public Visibility Nahimic_VR_Visible { get; }

        public NahimicVRSetting Nahimic_VR_Setting { get; }

        #endregion

        #region GPU and VR monitor

        private string gpu_Core = "";
        public string GPU_Core
        {
            get { return gpu_Core; }
            set { gpu_Core = value; OnPropertyChanged(); }
        }

        private string gpu_VRAM = "";
        public string GPU_VRAM
        {
            get { return gpu_VRAM; }
            set { gpu_VRAM = value; OnPropertyChanged(); }
        }

        public void SetGPU_OverClock(int core, int vram, bool on)
        {
            Helpers.LocalService("gpu/overclock?set core " + core);
            Helpers.LocalService("gpu/overclock?set vram " + vram);
            Helpers.LocalService("gpu/overclock?set state " + (on ? 1 : 0));
        }

        public void GPU_SetVerticalSyncMode(bool on)
        {
            Helpers.LocalService("gpu/vsync?set state " + (on ? 1 : 0));
        }

        public void GPU_SetHighPerformanceProfile(bool on)
        {
            Helpers.LocalService("gpu/profile?set highperformance " + (on ? 1 : 0));
        }

        public bool GPU_GetDefaultVSyncSetting()
        {
            return Helpers.LocalService("gpu/vsync?get state") == "1";
        }

        public bool GPU_GetDefaultProcess()
        {
            return Helpers.LocalService("gpu/profile?get highperformance") == "1";
        }

        /// <summary>
        /// Shows the VR headset's display (its EDID) to Windows.
        /// </summary>
        public void EDID_Windows_Show()
        {
            Helpers.LocalService("vr/edid?set show 1");
        }

        /// <summary>
        /// Sets whether the headset's display is shown to Windows: a null parameter hides it.
        /// </summary>
        public void ChangeEDID_Command(object parameter)
        {
            Helpers.LocalService("vr/edid?set show " + (parameter != null && Convert.ToBoolean(parameter) ? 1 : 0));
        }

        #endregion
    }
}
