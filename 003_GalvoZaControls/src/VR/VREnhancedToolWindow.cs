using System;
using System.Linq;
using System.Management;
using System.Windows;
using System.Windows.Interop;
using GalvoZa.Libraries;

namespace PELRAVEL_VR_Enhanced_Tool
{
    public delegate void MoveRequestHandler(bool vrReady);

    /// <summary>
    /// The VR tool's hidden window: it watches device changes (WM_DEVICECHANGE) and looks for a VR
    /// headset's USB ids through WMI. OnMoveRequest says false when a headset becomes active and
    /// true when it goes.
    /// </summary>
    public class MainWindow : Window
    {
        private const int WM_DEVICECHANGE = 0x0219;

        /// <summary>
        /// USB vendor and product ids of the headsets the tool knows.
        /// </summary>
        private static readonly string[] HeadsetIds =
        {
            "VID_0BB4&PID_2C87",
            "VID_2833&PID_0031",
            "VID_2833&PID_0330"
        };

        private readonly bool is1T21Mode;

        public event MoveRequestHandler OnMoveRequest;

        /// <summary>
        /// Whether the app acts on headset changes; set by the VR toggle.
        /// </summary>
        public bool Is_Start_VR_Ready_ON_WatchDevice { get; set; }

        /// <summary>
        /// The last state told: true while no headset is active.
        /// </summary>
        public bool IsVR_Ready { get; set; } = true;

        /// <param name="is1T21Mode">The machine's shift 1T21 mode; logged with each change.</param>
        public MainWindow(bool is1T21Mode)
        {
            this.is1T21Mode = is1T21Mode;
            Width = 0;
            Height = 0;
            WindowStyle = WindowStyle.None;
            ShowInTaskbar = false;
            ShowActivated = false;
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            HwndSource.FromHwnd(new WindowInteropHelper(this).Handle).AddHook(WndProc);
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // WM_DEVICECHANGE is a sent message, during which no COM (WMI) call may be made: the
            // check runs after it, from the dispatcher.
            if (msg == WM_DEVICECHANGE)
                Dispatcher.BeginInvoke(new Action(checkUSB_Devices));
            return IntPtr.Zero;
        }

        /// <summary>
        /// Reports the present state without storing or telling it: false when a headset is
        /// connected now, so the checkUSB_Devices that follows still tells it.
        /// </summary>
        public bool IniCheckUSB_Devices()
        {
            return !IsHeadsetConnected();
        }

        /// <summary>
        /// Looks again and raises OnMoveRequest when the state differs from the last one told.
        /// </summary>
        public void checkUSB_Devices()
        {
            bool ready = !IsHeadsetConnected();
            if (ready == IsVR_Ready)
                return;
            IsVR_Ready = ready;
            Helpers.Log("VR headset " + (ready ? "removed" : "active") + (is1T21Mode ? " (1T21 mode)" : ""));
            OnMoveRequest?.Invoke(ready);
        }

        private static bool IsHeadsetConnected()
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT DeviceID FROM Win32_PnPEntity WHERE DeviceID LIKE 'USB%'"))
                {
                    foreach (ManagementObject device in searcher.Get())
                    {
                        string id = Convert.ToString(device["DeviceID"]).ToUpperInvariant();
                        if (HeadsetIds.Any(id.Contains))
                            return true;
                    }
                }
            }
            catch (ManagementException ex)
            {
                Helpers.Log(ex.Message);
            }
            return false;
        }
    }
}
