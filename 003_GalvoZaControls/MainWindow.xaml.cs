/*
 * Ties the window to three background services. At construction it takes its data sources from
 * resources, starts the socket server and records the outcome in PELRAVEL_SocketStatus; a client's
 * settings request is answered by packing the tuner state into nine bytes. StartCpuValue and
 * StopCpuValue drive a one-second sampler feeding the monitor's data source. IsOverClock sends
 * command strings through Helpers.LocalService, and HttpWebCommand issues a GET to any URL.
 * Window_Closed stops the sampler and server, closes the extra window and saves the user settings.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using AsyncSocketLib;
using SystemTuner = AsyncSocketLib.Command.SystemTuner;
using SetUpSystemTunerEventArgs = AsyncSocketLib.Command.SetUpSystemTunerEventArgs;
using GalvoZa.Controls.PerfMon;
using GalvoZa.Controls.TuneMgr;
using GalvoZa.Libraries;
using GalvoZa.Properties;
using Newtonsoft.Json;

namespace GalvoZa
{
    /// <summary>
    /// The app's window: it hosts every panel, serves the phone companion on port 45599, samples
    /// the CPU use for the monitor and passes hardware settings to the local hardware service.
    /// </summary>
    public partial class MainWindow : Window
    {
        public const int ServerPort = 45599;

        /// <summary>
        /// Stays None until the constructor has tried to start the server.
        /// </summary>
        public enum SocketStatus
        {
            None,
            Successful,
            Failed
        }

        /// <summary>
        /// Settings kept beside Settings.Default: AppSettings lives in a file in the settings
        /// folder, read back at start.
        /// </summary>
        public static class DefualtSetting
        {
            public class Data
            {
                /// <summary>
                /// Starts from the user setting, so a missing or unreadable file still yields that
                /// value.
                /// </summary>
                public int DC_ECO_Mode { get; set; } = Settings.Default.DC_ECO_Mode;
            }

            private static readonly string file = FileProcess.CombinePath(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__, Constants.__FN_APP_SETTINGS__);

            /// <summary>
            /// Loaded once when the class is initialised and kept for the app's lifetime.
            /// </summary>
            public static Data AppSettings { get; } = Load();

            public static void Save()
            {
                // Saves only Settings.Default; AppSettings reaches disk only through
                // PropertiesSave.
                Settings.Default.Save();
            }

            public static void PropertiesSave()
            {
                FileProcess.FileExistence(file);
                File.WriteAllText(file, JsonConvert.SerializeObject(AppSettings));
            }

            private static Data Load()
            {
                try
                {
                    // A missing file, unreadable JSON (logged below) or a file holding JSON null
                    // all give a fresh Data.
                    if (File.Exists(file))
                        return JsonConvert.DeserializeObject<Data>(File.ReadAllText(file)) ?? new Data();
                }
                catch (Exception ex)
                {
                    Helpers.Log(ex.Message);
                }
                return new Data();
            }
        }

        /// <summary>
        /// Gives the system-wide id of a named window message, the same in every process that
        /// registers that name; 0 means the call failed.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int RegisterWindowMessage(string lpString);

        /// <summary>
        /// Sent by "ActiveX.exe false" before it removes the app.
        /// </summary>
        private static readonly int WM_UPDATER = RegisterWindowMessage("DragonCenter_Updaer");

        private readonly TuneMgr tuneMgr;
        private readonly PerformanceMonitor perfMon;
        private readonly PELRAVELSocket pelravelSocket = new PELRAVELSocket();
        private PerformanceCounter cpuCounter;
        /// <summary>
        /// Created on the UI thread and ticking there, so the Tick handler may write the bound data
        /// source directly.
        /// </summary>
        private readonly DispatcherTimer cpuTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
        private bool isOverClock;

        public SocketStatus PELRAVEL_SocketStatus { get; private set; } = SocketStatus.None;

        public PELRAVEL_VR_Enhanced_Tool.MainWindow VR_Window { get; set; }

        public int Intel_CPU_Core_1 { get; set; }
        public int Intel_CPU_Core_2 { get; set; }
        public int Intel_CPU_Core_3 { get; set; }
        public int Intel_CPU_Core_4 { get; set; }
        public int Intel_CPU_Core_5 { get; set; }
        public int Intel_CPU_Core_6 { get; set; }

        /// <summary>
        /// True applies the six core ratios through the local service; false restores the CPU's
        /// own ratios.
        /// </summary>
        public bool IsOverClock
        {
            get { return isOverClock; }
            set
            {
                isOverClock = value;
                if (value)
                {
                    // The six ratios go out in core order before the state switch; a first ratio
                    // of 45 becomes "cpu/overclock?set core1 45".
                    int[] cores = { Intel_CPU_Core_1, Intel_CPU_Core_2, Intel_CPU_Core_3, Intel_CPU_Core_4, Intel_CPU_Core_5, Intel_CPU_Core_6 };
                    for (int i = 0; i < cores.Length; i++)
                        Helpers.LocalService("cpu/overclock?set core" + (i + 1) + " " + cores[i]);
                }
                // Sent for both values; false sends only "set state 0" and leaves the ratios
                // untouched.
                Helpers.LocalService("cpu/overclock?set state " + (value ? 1 : 0));
            }
        }

        public MainWindow()
        {
            // Application.MainWindow is this window from here on; the data sources read the local
            // service through it, so they are made before the panels that use them.
            tuneMgr = (TuneMgr)FindResource("TuneMgrDataSource");
            perfMon = (PerformanceMonitor)FindResource("PerformanceMonitorDataSource");
            InitializeComponent();
            // Reads cpuCounter, which StartCpuValue creates before starting the timer, so the
            // timer must only be started through that method.
            cpuTimer.Tick += (s, e) => perfMon.CPU_Usage = cpuCounter.NextValue().ToString("0");

            try
            {
                pelravelSocket.Init();
                pelravelSocket.CMD.SysTuner.SetUpSystemTunerEvent += SysTuner_SetUpSystemTunerEvent;
                pelravelSocket.SocketDebugEvent += (s, e) => Helpers.Log(e.Message);
                pelravelSocket.StartServer(ServerPort);
                // Set only after StartServer returns; an exception in Init, the subscription or
                // the start leaves Failed, is logged, and does not stop the window.
                PELRAVEL_SocketStatus = SocketStatus.Successful;
            }
            catch (Exception ex)
            {
                PELRAVEL_SocketStatus = SocketStatus.Failed;
                Helpers.Log("Socket server failed to start: " + ex.Message);
            }

            // Runs whether or not the server started.
            profileControl.shift_PowerEvent();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // The window handle exists only from OnSourceInitialized on, so the hook that watches
            // for WM_UPDATER is added here.
            HwndSource.FromHwnd(new WindowInteropHelper(this).Handle).AddHook(WndProc);
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // RegisterWindowMessage returns 0 on failure; the second test keeps message 0 from
            // matching in that case.
            if (msg == WM_UPDATER && WM_UPDATER != 0)
            {
                handled = true;
                Application.Current.Shutdown();
            }
            return IntPtr.Zero;
        }

        private void SysTuner_SetUpSystemTunerEvent(object sender, SetUpSystemTunerEventArgs e)
        {
            // Any other message text is ignored.
            if (e.Message == "ST_GET_SETTINGS_REQ")
                PELRAVEL_Socket_SystemTuner_ST_GET_SETTINGS_REQ();
        }

        /// <summary>
        /// Sends the tuner's current settings (ST_GET_SETTINGS_RST) to every connected client.
        /// </summary>
        public void PELRAVEL_Socket_SystemTuner_ST_GET_SETTINGS_REQ()
        {
            SystemTuner tuner = pelravelSocket.CMD.SysTuner;
            // When IsProfileStatus is false the profile byte is 0xff instead of an index.
            tuner.Data_Curr_ProfileIndex = tuneMgr.IsProfileStatus ? tuneMgr.ProfileIndex : 0xff;
            tuner.Data_Curr_ColorTheme = tuneMgr.DefauleStatusProfile.ColorTheme;
            tuner.Data_Curr_ColorTheme_ONOFF = tuneMgr.ExistsTrueColor ? 1 : 0;
            tuner.Data_Curr_LEDTheme = Settings.Default.SelectedLedProfileIndex;
            tuner.Data_Curr_LEDThem_ONOFF = tuneMgr.IsSupportLED_UI == Visibility.Visible ? 1 : 0;
            // When supported this carries the number of ShiftType values rather than 1.
            tuner.Data_Curr_ShiftMode_ONOFF = tuneMgr.Shift_Data.IsSupportShiftMode == Visibility.Visible ? Enum.GetValues(typeof(Shift.ShiftType)).Length : 0;
            tuner.Data_Curr_ShiftMode = (int)tuneMgr.Shift_Data.CurrentShiftType;
            // Nine bytes in fixed order; each cast keeps only the low 8 bits, and FanMode and
            // Volume go out with whatever the tuner already holds.
            byte[] data =
            {
                (byte)tuner.Data_Curr_ProfileIndex,
                (byte)tuner.Data_Curr_ColorTheme,
                (byte)tuner.Data_Curr_ColorTheme_ONOFF,
                (byte)tuner.Data_Curr_LEDTheme,
                (byte)tuner.Data_Curr_LEDThem_ONOFF,
                (byte)tuner.Data_Curr_ShiftMode_ONOFF,
                (byte)tuner.Data_Curr_ShiftMode,
                (byte)tuner.Data_Curr_FanMode,
                (byte)tuner.Data_Curr_Volume
            };
            pelravelSocket.ServerSendMessage("", (byte)Commands.CmdGroup.SystemTuner, (byte)SystemTuner.Type.ST_GET_SETTINGS_RST, data);
        }

        /// <summary>
        /// Samples the total CPU use once a second into the monitor's data source.
        /// </summary>
        public void StartCpuValue()
        {
            // Created on first use only and reused when the timer is restarted.
            if (cpuCounter == null)
                cpuCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total");
            cpuTimer.Start();
        }

        public void StopCpuValue()
        {
            cpuTimer.Stop();
        }

        /// <summary>
        /// GETs the URL and gives the body; empty when the request fails.
        /// </summary>
        public string HttpWebCommand(string url)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                // 3000 ms; a timeout is caught below like any other failure.
                request.Timeout = 3000;
                using (var response = (HttpWebResponse)request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                    return reader.ReadToEnd();
            }
            catch (Exception ex)
            {
                Helpers.Log("\"" + url + "\" failed. " + ex.Message);
                return "";
            }
        }

        private void UC_PerfMon_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UC_PerfMon.UC_PerfMon_IsVisibleChanged_1();
        }

        private void UC_PerfMon_ExecuteMethod(object sender, EventArgs e)
        {
            // The performance monitor's request switches the tab control to the profile tab.
            tabControl.SelectedItem = tabProfile;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // The sampler and server stop first, then the extra window closes, and the user
            // settings are saved last; AppSettings is not written here.
            StopCpuValue();
            pelravelSocket.StopServer();
            VR_Window?.Close();
            DefualtSetting.Save();
        }
    }
}
