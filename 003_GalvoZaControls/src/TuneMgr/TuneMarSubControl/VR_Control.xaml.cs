/*
 * Connects the VR toggles to a VR tool window that the main window owns, and does nothing when the
 * shared TuneMgr reports VR hidden. When VR is visible, the constructor creates that window,
 * subscribes to its OnMoveRequest event, wires the toggles and runs an initial USB device check.
 * OnMoveRequest feeds VR_Ready: false activates VR tuning by capturing Shift and the GPU settings,
 * applying VR values and showing a notice once, and true restores the captured values. Each toggle
 * handler mirrors its state into Settings.Default and the tool window flags, then saves.
 */
using GalvoZa.Properties;
using PELRAVEL_VR_Enhanced_Tool;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace GalvoZa.Controls.TuneMgr.TuneMarSubControl
{
    /// <summary>
    /// VR_Control.xaml 的互動邏輯
    /// </summary>
    public partial class VR_Control : UserControl
    {
        /// <summary>
        /// Created only when VR is visible; otherwise it stays null.
        /// </summary>
        private VR_Notice_Window VR_Notice;
        private TuneMgr tuneMer;
        /// <summary>
        /// shiftMode, GPU_v_syn and GPU_HighPer hold the values captured when VR_Ready turns false,
        /// and are written back when it turns true.
        /// </summary>
        private int shiftMode;
        private bool GPU_v_syn;
        private bool GPU_HighPer;
        private bool nahimic_VR_Status = false;
        #region const

        private bool vr_Ready = true;
        /// <summary>
        /// True from activation until restoration, so a second false cannot overwrite the captured
        /// values and a true without a prior activation restores nothing.
        /// </summary>
        private bool vr_Status = false;

        /// <summary>
        /// Limits the notice to one showing per activation cycle; setting VR_Ready to true resets
        /// it.
        /// </summary>
        private bool show_Noties = false;
        #endregion

        public VR_Control()
        {
            InitializeComponent();
            tuneMer = Application.Current.FindResource("TuneMgrDataSource") as TuneMgr;
            // When VR is hidden, no handlers are wired and the main window's VR_Window is not
            // created here.
            if (tuneMer.VR_Visible == Visibility.Visible)
            {
                ((MainWindow)Application.Current.MainWindow).VR_Window = new PELRAVEL_VR_Enhanced_Tool.MainWindow(tuneMer.Shift_Data.Is1T21_Mode);
                ((MainWindow)Application.Current.MainWindow).VR_Window.OnMoveRequest += VR_Window_OnMoveRequest;
               
                VR_Notice = new VR_Notice_Window();

                VR_Notice.btn_reset_Copy.Click += btn_reset_Copy_Click;
                
                ((MainWindow)Application.Current.MainWindow).VR_Window.Show();
                ((MainWindow)Application.Current.MainWindow).VR_Window.Hide();

                // With Nahimic visible, toggleBtn_onoff1 and toggleBtn_onoff2 are wired; otherwise
                // only toggleBtn_onoff is. toggleBtn_onoff_Click reads toggleBtn_onoff's state
                // whichever button raises it.
                if(tuneMer.Nahimic_VR_Visible == Visibility.Visible)
                {
                    toggleBtn_onoff2.Click += toggleBtn_onoff2_Click;
                    toggleBtn_onoff1.Click += toggleBtn_onoff_Click;
                    // Going through the property setter pushes the initial checked state to the
                    // Nahimic setting.
                    if (toggleBtn_onoff2.IsChecked.GetValueOrDefault() && toggleBtn_onoff2.IsChecked.HasValue)
                        Nahimic_VR_Status = true;
                    else
                        Nahimic_VR_Status = false;
                }
                else
                {
                    toggleBtn_onoff.Click += toggleBtn_onoff_Click;
                }

                // Only enables watching; an unchecked toggle leaves the tool window's flag at its
                // existing value.
                if (toggleBtn_onoff.IsChecked.GetValueOrDefault() && toggleBtn_onoff.IsChecked.HasValue)
                    ((MainWindow)Application.Current.MainWindow).VR_Window.Is_Start_VR_Ready_ON_WatchDevice = true;

                if (!((MainWindow)Application.Current.MainWindow).VR_Window.IniCheckUSB_Devices())
                    VR_Notice.iniSetWindow();

                ((MainWindow)Application.Current.MainWindow).VR_Window.checkUSB_Devices();


                // The monitor toggles are wired only when the grid is already visible from XAML,
                // so the assignment inside does not change its visibility.
                if (Grid_VR_Monitor.Visibility == Visibility.Visible)
                {
                    Grid_VR_Monitor.Visibility = Visibility.Visible;
                    toggleBtn_VR_Monitor.Click += toggleBtn_VR_Monitor_Click;
                    toggleBtn_VR_Monitor1.Click += toggleBtn_VR_Monitor_Click;
                }
            }

        }

        /// <summary>
        /// Checked saves VR_Monitor and opens the EDID window; unchecked saves it off and calls
        /// ChangeEDID_Command with null.
        /// </summary>
        private void toggleBtn_VR_Monitor_Click(object sender, RoutedEventArgs e)
        {
            if (toggleBtn_VR_Monitor.IsChecked.GetValueOrDefault() && toggleBtn_VR_Monitor.IsChecked.HasValue)
            {
                Settings.Default.VR_Monitor = true;
                MainWindow.DefualtSetting.Save();
                tuneMer.EDID_Windows_Show();
            }
            else
            {
                Settings.Default.VR_Monitor = false;
                MainWindow.DefualtSetting.Save();
                tuneMer.ChangeEDID_Command(null);
            }
            
        }

        /// <summary>
        /// Switches VR and Nahimic VR on together. The profile is assigned back through
        /// DefauleStatusProfile so the change goes through its setter, and watching, readiness and
        /// both settings are set before saving.
        /// </summary>
        private void btn_reset_Copy_Click(object sender, RoutedEventArgs e)
        {
            Profile temp = tuneMer.DefauleStatusProfile;
            temp.Nahimic_VR = true;
            temp.VR = true;
            tuneMer.DefauleStatusProfile = temp;
            ((MainWindow)Application.Current.MainWindow).VR_Window.Is_Start_VR_Ready_ON_WatchDevice = true;
            Nahimic_VR_Status = true;
            ((MainWindow)Application.Current.MainWindow).VR_Window.IsVR_Ready = true;
            Settings.Default.VR_ONOFF = true;
            Settings.Default.Nahimic_VR = true;
            MainWindow.DefualtSetting.Save();

        }

        #region property
        /// <summary>
        /// The setter stores the value always but forwards it to Nahimic_VR_Setting only while
        /// Nahimic is visible.
        /// </summary>
        public bool Nahimic_VR_Status
        {
            get
            {
                return nahimic_VR_Status;
            }

            set
            {
                nahimic_VR_Status = value;
                if (tuneMer.Nahimic_VR_Visible == Visibility.Visible)
                    tuneMer.Nahimic_VR_Setting.NahimicVR_ON_OFF = value;
            }
        }
        #endregion

        /// <summary>
        /// Turning Nahimic VR on also rechecks USB devices; turning it off does not.
        /// </summary>
        private void toggleBtn_onoff2_Click(object sender, RoutedEventArgs e)//nahimic vr set on
        {
            if (toggleBtn_onoff2.IsChecked.GetValueOrDefault() && toggleBtn_onoff2.IsChecked.HasValue)
            {
                Settings.Default.Nahimic_VR = true;
                Nahimic_VR_Status = true;
                ((MainWindow)Application.Current.MainWindow).VR_Window.checkUSB_Devices();
            }
            else
            {
                Settings.Default.Nahimic_VR = false;
                Nahimic_VR_Status = false;
            }
            MainWindow.DefualtSetting.Save();
        }

        /// <summary>
        /// Shows the notice and picks its status from the two toggles. With Nahimic visible, VR on
        /// and Nahimic off gives VR_ON_NahimicOFF and turns Nahimic off. Without Nahimic, a checked
        /// VR toggle gives Only_VR_Ready. The None cases leave Nahimic_VR_Status unchanged.
        /// </summary>
        private void VR_notice_Win_Function()
        {


            VR_Notice.Show();
            if (tuneMer.Nahimic_VR_Visible == Visibility.Visible)
            {
                if (toggleBtn_onoff.IsChecked.GetValueOrDefault() && toggleBtn_onoff.IsChecked.HasValue)
                {
                    if (toggleBtn_onoff2.IsChecked.GetValueOrDefault() && toggleBtn_onoff2.IsChecked.HasValue)
                    {
                        VR_Notice.M_VR_Status = VR_Notice_Window.VR_Status.VR_ON_NahimicON;
                        Nahimic_VR_Status = true;
                    }
                    else
                    {
                        VR_Notice.M_VR_Status = VR_Notice_Window.VR_Status.VR_ON_NahimicOFF;
                        Nahimic_VR_Status = false;
                    }
                }
                else
                {
                    if (toggleBtn_onoff2.IsChecked.GetValueOrDefault() && toggleBtn_onoff2.IsChecked.HasValue)
                    {
                        VR_Notice.M_VR_Status = VR_Notice_Window.VR_Status.VR_OFF_NahimicON;
                        Nahimic_VR_Status = true;
                    }
                    else
                    {
                        VR_Notice.M_VR_Status = VR_Notice_Window.VR_Status.None;
                    }
                }
            }
            else
            {
                if (toggleBtn_onoff.IsChecked.GetValueOrDefault() && toggleBtn_onoff.IsChecked.HasValue)
                {
                    VR_Notice.M_VR_Status = VR_Notice_Window.VR_Status.Only_VR_Ready;
                }
                else
                {
                    VR_Notice.M_VR_Status = VR_Notice_Window.VR_Status.None;
                }
            }


        }


        public bool VR_Ready
        {
            get
            {
                return vr_Ready;
            }

            set
            {
                vr_Ready = value;
                if (value)
                {
                    // Restores whatever the activation switched, even when watching was turned off
                    // while the headset was active.
                    if (vr_Status)
                    {
                        Profile temp = tuneMer.DefauleStatusProfile;
                        // Restores the Shift captured at activation.
                        temp.Shift = this.shiftMode;
                        tuneMer.DefauleStatusProfile = temp;
                        if (tuneMer.IsSupportOC == Visibility.Visible && tuneMer.Is_Support_GPU)
                        {
                            // Puts vsync and high performance back to GPU_v_syn/GPU_HighPer
                            // captured at activation.
                            tuneMer.GPU_SetVerticalSyncMode(GPU_v_syn);
                            tuneMer.GPU_SetHighPerformanceProfile(GPU_HighPer);
                        }
                        if (tuneMer.Nahimic_VR_Visible == Visibility.Visible)
                            Nahimic_VR_Status = false;
                    }
                    // Clearing both flags lets the next false value activate again and show the
                    // notice again.
                    vr_Status = false;

                    show_Noties = false;
                }
                else
                {

                    // With watching off, nothing is captured or changed, but the notice is still
                    // shown once.
                    if (((MainWindow)Application.Current.MainWindow).VR_Window.Is_Start_VR_Ready_ON_WatchDevice)
                    {
                        // An activation already in progress returns early, which also skips the
                        // notice.
                        if (vr_Status)
                            return;
                        else
                            vr_Status = true;

                        // Example: with Shift 2, it becomes 1 without OC support or 0 with it, and
                        // the later true value puts back 2.
                        shiftMode = tuneMer.DefauleStatusProfile.Shift;

                        Profile temp = tuneMer.DefauleStatusProfile;
                        if (tuneMer.IsSupportOC != Visibility.Visible)
                            temp.Shift = 1;
                        else
                        {
                            temp.Shift = 0;
                            if (tuneMer.Is_Support_GPU)
                            {
                                // The current GPU settings are read before both are forced on, so
                                // restoration returns them to their previous state.
                                GPU_v_syn = tuneMer.GPU_GetDefaultVSyncSetting();
                                GPU_HighPer = tuneMer.GPU_GetDefaultProcess();
                                tuneMer.GPU_SetVerticalSyncMode(true);
                                tuneMer.GPU_SetHighPerformanceProfile(true);
                            }
                        }
                        tuneMer.DefauleStatusProfile = temp;
                    }

                    if (!show_Noties)
                    {
                        VR_notice_Win_Function();
                        show_Noties = true;
                    }
                }
            }
        }

        /// <summary>
        /// The event's bool is passed straight to VR_Ready, whose setter does all of the work.
        /// </summary>
        private void VR_Window_OnMoveRequest(bool sender)
        {
            VR_Ready = sender;
        }

        /// <summary>
        /// Checked sets watching and IsVR_Ready on the tool window to true, and unchecked sets both
        /// to false; the setting is saved either way.
        /// </summary>
        private void toggleBtn_onoff_Click(object sender, RoutedEventArgs e)// vr set onoff
        {
            if (toggleBtn_onoff.IsChecked.GetValueOrDefault() && toggleBtn_onoff.IsChecked.HasValue)
            {
                ((MainWindow)Application.Current.MainWindow).VR_Window.Is_Start_VR_Ready_ON_WatchDevice = true;
                ((MainWindow)Application.Current.MainWindow).VR_Window.IsVR_Ready = true;
                Settings.Default.VR_ONOFF = true;
            }
            else
            {
                ((MainWindow)Application.Current.MainWindow).VR_Window.Is_Start_VR_Ready_ON_WatchDevice = false;
                ((MainWindow)Application.Current.MainWindow).VR_Window.IsVR_Ready = false;
                Settings.Default.VR_ONOFF = false;
            }
            MainWindow.DefualtSetting.Save();
        }
    }
}
