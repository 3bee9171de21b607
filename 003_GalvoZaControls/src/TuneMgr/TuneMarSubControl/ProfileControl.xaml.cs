/*
 * Drives a tuning page whose shared state is the TuneMgr object taken from the application
 * resources. It handles four jobs: the shift (power mode) choice from an AC list and a DC list, an
 * LED profile choice, a poll of the color theme every five seconds, and hotkeys read by a global
 * keyboard hook. A shift or LED choice is stored in the status profile or the settings and saved.
 * When the main window's socket is connected, a settings request is then sent. shift_PowerEvent
 * must be called from outside before list changes or power-source changes reach the shift
 * handlers. Hotkey chords either record keys for a profile or apply the profile whose stored
 * hotkey matches.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using gma.System.Windows;
using KeyboardCodeProcess;
using GalvoZa.Controls.TuneMgr;
using Microsoft.Win32;

namespace GalvoZa.Controls.TuneMgr.TuneMarSubControl
{
    public partial class ProfileControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Starts at -1. The DC shift handler sets it to 0 and the AC shift handler sets it to 1,
        /// so SystemEvents_PowerModeChanged can skip reapplying a list that already produced the
        /// current state.
        /// </summary>
        private int PowerStatus = -1;

        /// <summary>
        /// Its interval is 5000 ms. It runs only while the control is visible, and its starts and
        /// stops follow ProfileItem selection. No SynchronizingObject is set, so Elapsed is raised
        /// on a thread-pool thread.
        /// </summary>
        private System.Timers.Timer timersTimer = new System.Timers.Timer();

        /// <summary>
        /// Its KeyDown and KeyUp are handled by UC_Message_KeyDown and m_ActHook_KeyUp. Those
        /// handlers build a chord of up to three keys.
        /// </summary>
        private UserActivityHook m_ActHook = new UserActivityHook(false, true);

        //========== For keyboard hook event ========//
        private KeyboardCodeProcess.KeyboardInfo m_KI = new KeyboardCodeProcess.KeyboardInfo();

        /// <summary>
        /// Number of distinct keys pressed in the current chord. It is capped at 3 and doubles as
        /// the hotkeyGrid column for the next recorded key. It is reset once every key of the chord
        /// is released.
        /// </summary>
        private int m_iKeyDownCounter = 0;

        /// <summary>
        /// True from a ShortcutBtn click until the chord is released. While true, keys are written
        /// into hotkeyGrid. While false, a released chord applies the matching profile.
        /// </summary>
        private bool isRecord = false;

        /// <summary>
        /// Set while the duplicate-shortcut message box is open. Both hook handlers return at once
        /// during that time, so keys pressed to dismiss the box are not read as a chord.
        /// </summary>
        private bool showIsAlreadyExistMessageBox = false;

        /// <summary>
        /// Keys of the current chord that are still held down. KeyUp removes them, and an empty
        /// list marks the end of the chord.
        /// </summary>
        private List<Keys> m_lstKeyInputTemp = new List<Keys>();


        //========== For Property ========//
        private TuneMgr tuneMer = null;

        /// <summary>
        /// Every value change is copied into the shared TuneMgr's IsSupportLED_UI by
        /// OnInfoDetailChanged.
        /// </summary>
        public static DependencyProperty VisualLEDProperty =
            DependencyProperty.Register("VisualLED", typeof(Visibility), typeof(ProfileControl), new PropertyMetadata(OnInfoDetailChanged));

        /// <summary>
        /// The callback is static and ignores d. It writes to whichever TuneMgr the
        /// "TuneMgrDataSource" resource returns.
        /// </summary>
        private static void OnInfoDetailChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TuneMgr TuneMer = System.Windows.Application.Current.FindResource("TuneMgrDataSource") as TuneMgr;

            TuneMer.IsSupportLED_UI = (Visibility)e.NewValue;

        }

        public Visibility VisualLED
        {
            get { return (Visibility)GetValue(VisualLEDProperty); }
            set { SetValue(VisualLEDProperty, value); }
        }

        /// <summary>
        /// Texts of the chord's keys joined with no separator, in press order. This string is
        /// compared with each HotkeyList entry when the chord ends.
        /// </summary>
        private string hookHotkey = "";
        /// <summary>
        /// The first merged dictionary. The duplicate-shortcut message takes its localized strings
        /// from here.
        /// </summary>
        private ResourceDictionary resourceDictionary = System.Windows.Application.Current.Resources.MergedDictionaries[0];

        /// <summary>
        /// Order matters here: tuneMer must be resolved before anything writes ProfileIndex or
        /// reads the shift state. The visibility and ProfileItem handlers that drive the theme
        /// timer are attached only when ExistsTrueColor is false. At the end, Power_Options_GUID is
        /// set to the ECO GUID when the stored shift index is 4. That index comes from DC_ECO_Mode
        /// in DC shift mode and from the status profile's Shift otherwise.
        /// </summary>
        public ProfileControl()
        {
            this.InitializeComponent();

            //For disable ctrl+v
            this.textBox.CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, (sender, e) => { e.Handled = true; }));

            tuneMer = System.Windows.Application.Current.FindResource("TuneMgrDataSource") as TuneMgr;
            tuneMer.ProfileIndex = -1;

            // Event
            this.m_ActHook.KeyDown += new System.Windows.Forms.KeyEventHandler(UC_Message_KeyDown);
            this.m_ActHook.KeyUp += new System.Windows.Forms.KeyEventHandler(m_ActHook_KeyUp);

            this.hotkey_button.Click += new System.Windows.RoutedEventHandler(hotkey_button_Click);
            this.ShortcutBtn.Click += new System.Windows.RoutedEventHandler(ShortcutBtn_Click);
            this.Led_Control.cbbox_profile.SelectionChanged += cbbox_profile_SelectionChanged;

            timersTimer.Enabled = false;
            timersTimer.Interval = 5000;
            timersTimer.Elapsed += timersTimer_Elapsed;

            this.Loaded += ProfileControl_Loaded;
            this.textBox.PreviewKeyDown += textBox_PreviewKeyDown;

            // Without these subscriptions the timer is never enabled, so the theme poll only runs
            // when ExistsTrueColor is false.
            if (!tuneMer.ExistsTrueColor)
            {
                this.IsVisibleChanged += ProfileControl_IsVisibleChanged;
                this.ProfileItem.Selected += new RoutedEventHandler(ProfileItem_Selected);
                this.ProfileItem.Unselected += new RoutedEventHandler(ProfileItem_Unselected);
            }


            tuneMer.Shift_Data.IsDcMode = tuneMer.IsShiftDCMode;

            if (tuneMer.IsShiftDCMode)
            {
                if (GalvoZa.Properties.Settings.Default.DC_ECO_Mode == 4)
                {
                    tuneMer.Power_Options_GUID = GalvoZa.Properties.Settings.Default.ECO_GUID;
                }
            }
            else
            {
                if (tuneMer.DefauleStatusProfile.Shift == 4)
                {
                    tuneMer.Power_Options_GUID = GalvoZa.Properties.Settings.Default.ECO_GUID;
                }
            }
        }

        /// <summary>
        /// Attaches the handlers only when shift mode is supported. The PowerModeChanged
        /// subscription is skipped when Is1T21_Mode is set. Each call adds one more subscription of
        /// every handler.
        /// </summary>
        public void shift_PowerEvent()
        {
            if (tuneMer.Shift_Data.IsSupportShiftMode == Visibility.Visible)
            {
                shift_Control.listbox_tabs.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(listbox_tabs_SelectionChanged);
                shift_Control.listbox_tabs_DC_Mode.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(listbox_tabs_DC_Mode_SelectionChanged);

                if (!tuneMer.Shift_Data.Is1T21_Mode)
                {
                    SystemEvents.PowerModeChanged += new PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);                    
                }
            }
        }

        /// <summary>
        /// Offline power (on battery) reapplies the DC list unless PowerStatus is already 0. Online
        /// or Unknown reapplies the AC list unless PowerStatus is already 1. The handlers are
        /// passed null arguments, which they never read.
        /// </summary>
        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            if (System.Windows.Forms.SystemInformation.PowerStatus.PowerLineStatus == System.Windows.Forms.PowerLineStatus.Offline)
            {
                if (PowerStatus != 0)
                {
                    listbox_tabs_DC_Mode_SelectionChanged(null, null);
                }
            }
            else
            {
                if (PowerStatus != 1)
                {
                    listbox_tabs_SelectionChanged(null, null);
                }
            }
        }


        #region "Events"

        private void ProfileItem_Unselected(object sender, RoutedEventArgs e)
        {
            timersTimer.Enabled = false;
        }

        /// <summary>
        /// Enables the timer only if the control is visible, so selecting the item while hidden
        /// starts nothing.
        /// </summary>
        private void ProfileItem_Selected(object sender, RoutedEventArgs e)
        {
            if (this.IsVisible == true)
            {
                timersTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Skipped while a user profile or a preview is active, so the poll never overwrites their
        /// theme. The theme value is written back only when it differs from the status profile's.
        /// Reassigning DefauleStatusProfile runs its setter.
        /// </summary>
        private void timersTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (tuneMer.IsProfileStatus == false && tuneMer.IsPreviewStatus == false)
            {
                int temp = (ColorTheme.GetColorThemeValue());

                if (temp != tuneMer.DefauleStatusProfile.ColorTheme)
                {
                    Profile tempP = new Profile();
                    tempP = tuneMer.DefauleStatusProfile;
                    tempP.ColorTheme = temp;
                    tuneMer.DefauleStatusProfile = tempP;
                }
            }
        }


        /// <summary>
        /// Keeps the timer running only while the control is shown, however the selection of
        /// ProfileItem changes.
        /// </summary>
        private void ProfileControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible == true)
            {
                timersTimer.Enabled = true;
            }
            else
            {
                timersTimer.Enabled = false;
            }
        }

        #endregion

        /// <summary>
        /// Picks ECO in whichever shift list is visible. Changing SelectedIndex raises
        /// SelectionChanged, so the attached shift handler saves and applies the choice. Selecting
        /// the index already chosen raises no event.
        /// </summary>
        public void WMICodeEvent_ECO()
        {
            if (this.shift_Control.listbox_tabs_DC_Mode.Visibility == Visibility.Visible)
            {
                this.shift_Control.listbox_tabs_DC_Mode.SelectedIndex = (int)Shift.ShiftType.ECO;
            }
            else
            {
                this.shift_Control.listbox_tabs.SelectedIndex = (int)Shift.ShiftType.ECO;
            }

        }

        /// <summary>
        /// The DC list toggles between index 4 and ECO. The AC list steps forward by one and wraps
        /// after index 4. Example: at index 4 the next value is 5, which is over 4, so it wraps to
        /// 0, or to 1 when IsSupportOC is Visible. Starting with nothing selected (-1) gives index
        /// 0.
        /// </summary>
        public void WMICodeEvent_NextShift()
        {
            if (this.shift_Control.listbox_tabs_DC_Mode.Visibility == Visibility.Visible)
            {
                if (this.shift_Control.listbox_tabs_DC_Mode.SelectedIndex == 4)
                {
                    this.shift_Control.listbox_tabs_DC_Mode.SelectedIndex = (int)Shift.ShiftType.ECO;
                }
                else
                {
                    this.shift_Control.listbox_tabs_DC_Mode.SelectedIndex = 4;
                }


            }
            else
            {
                if (tuneMer.IsSupportOC != Visibility.Visible)
                {
                    int count = this.shift_Control.listbox_tabs.SelectedIndex + 1;
                    if (count > 4)
                    {
                        this.shift_Control.listbox_tabs.SelectedIndex = 0;
                    }
                    else
                    {
                        this.shift_Control.listbox_tabs.SelectedIndex = count;
                    }

                }
                else
                {
                    int count = this.shift_Control.listbox_tabs.SelectedIndex + 1;
                    if (count > 4)
                    {
                        this.shift_Control.listbox_tabs.SelectedIndex = 1;
                    }
                    else
                    {
                        this.shift_Control.listbox_tabs.SelectedIndex = count;
                    }
                }
            }
        }



        /// <summary>
        /// Reapplies the choice of whichever list is visible after the DC list is shown or hidden.
        /// </summary>
        private void listbox_tabs_DC_Mode_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.shift_Control.listbox_tabs_DC_Mode.Visibility == Visibility.Visible)
            {
                listbox_tabs_DC_Mode_SelectionChanged(null, null);
            }
            else
            {
                listbox_tabs_SelectionChanged(null, null);
            }
        }

        /// <summary>
        /// PowerStatus becomes 0 even when DC shift mode is off, in which case nothing else
        /// happens. In DC mode the index becomes the current shift type and is stored in the status
        /// profile. It is also kept as DC_ECO_Mode in both the application settings and the main
        /// window's settings, and those settings are saved. The settings request goes out only when
        /// the socket status is Successful.
        /// </summary>
        private void listbox_tabs_DC_Mode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            PowerStatus = 0;
            if (tuneMer.Shift_Data.IsDcMode)
            {

                tuneMer.Shift_Data.CurrentShiftType = (Shift.ShiftType)this.shift_Control.listbox_tabs_DC_Mode.SelectedIndex;
                // The chosen shift is the current status profile's, kept with the profiles.
                tuneMer.DefauleStatusProfile.Shift = this.shift_Control.listbox_tabs_DC_Mode.SelectedIndex;
                tuneMer.SaveProfiles();

                GalvoZa.Properties.Settings.Default.DC_ECO_Mode = this.shift_Control.listbox_tabs_DC_Mode.SelectedIndex;

                MainWindow.DefualtSetting.AppSettings.DC_ECO_Mode = this.shift_Control.listbox_tabs_DC_Mode.SelectedIndex;
                MainWindow.DefualtSetting.PropertiesSave();
                // A User shift sets the power options GUID to the ECO GUID.
                if(tuneMer.Shift_Data.CurrentShiftType == Shift.ShiftType.User)
                {
                    
                        tuneMer.Power_Options_GUID = Properties.Settings.Default.ECO_GUID;
                    
                }

                if (((MainWindow)System.Windows.Application.Current.MainWindow).PELRAVEL_SocketStatus == MainWindow.SocketStatus.Successful)
                {
                    ((MainWindow)System.Windows.Application.Current.MainWindow).PELRAVEL_Socket_SystemTuner_ST_GET_SETTINGS_REQ();
                }
            }
        }

        /// <summary>
        /// Letters, top-row digits, numpad digits, Back, Left and Right pass only when no modifier
        /// is held. Any other key, and any of these keys with Shift, Ctrl or Alt held, is marked
        /// handled and never reaches the text box.
        /// </summary>
        private void textBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            //  'a'~'z', numpad 0~9 and 0~9 are allowed without modifiers, as are Back, Left and Right
            if (((e.Key >= Key.A) && (e.Key <= Key.Z))
                || ((e.Key >= Key.NumPad0) && (e.Key <= Key.NumPad9))
                || ((e.Key >= Key.D0) && (e.Key <= Key.D9))
                || (e.Key == Key.Back) || (e.Key == Key.Left) || (e.Key == Key.Right))
            {
                if (e.KeyboardDevice.Modifiers != ModifierKeys.None)
                {
                    e.Handled = true;
                }
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Runs only when a user profile is active. It then switches to tab 1 and shows that
        /// profile in comboBox before calling ShortcutWord for the same index.
        /// </summary>
        private void ProfileControl_Loaded(object sender, RoutedEventArgs e)
        {

            if (tuneMer.IsProfileStatus)
            {
                this.listbox_tabs.SelectedIndex = 1;
               
                comboBox.SelectedIndex = tuneMer.ProfileIndex;
                tuneMer.ShortcutWord(tuneMer.ProfileIndex);
                
            }
        }

        /// <summary>
        /// Reacts only when no user profile is active, the index is valid and it differs from the
        /// stored index. Example: with index 2 stored, choosing 2 again changes nothing. Choosing 3
        /// saves 3 and, if the socket is connected, sends a settings request.
        /// </summary>
        private void cbbox_profile_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if ((!tuneMer.IsProfileStatus) && (this.Led_Control.cbbox_profile.SelectedIndex >= 0) && (GalvoZa.Properties.Settings.Default.SelectedLedProfileIndex != this.Led_Control.cbbox_profile.SelectedIndex))
            {
                GalvoZa.Properties.Settings.Default.SelectedLedProfileIndex = this.Led_Control.cbbox_profile.SelectedIndex;
                MainWindow.DefualtSetting.Save();

                if (((MainWindow)System.Windows.Application.Current.MainWindow).PELRAVEL_SocketStatus == MainWindow.SocketStatus.Successful)
                {
                    ((MainWindow)System.Windows.Application.Current.MainWindow).PELRAVEL_Socket_SystemTuner_ST_GET_SETTINGS_REQ();
                }
            }

        }

        /// <summary>
        /// Does nothing when ExistsTrueColor is set. Otherwise it writes the current theme value
        /// into the status profile on the dispatcher thread, then sleeps two seconds on the worker
        /// thread.
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            if (tuneMer.ExistsTrueColor)
            {
                return;
            }

            Dispatcher.Invoke(new System.Action(() => {
                Profile _profile = new Profile();

                _profile = tuneMer.DefauleStatusProfile;

                _profile.ColorTheme = (ColorTheme.GetColorThemeValue());

                tuneMer.DefauleStatusProfile = _profile;

            }));



            Thread.Sleep(2000);
        }
        private void bwCPU_DoWork(object sender, DoWorkEventArgs e)
        {
            Dispatcher.Invoke(new System.Action(() => {



            }));



        }




        private void uxMuitRadioBtn_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void colorControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Returns at once in DC shift mode and leaves PowerStatus as it is. The index is stored in
        /// the status profile and saved on every call. The current shift type, ShiftTypeInAC and
        /// the settings request change only when the type differs from the current one. The
        /// overclock step below runs either way.
        /// </summary>
        private void listbox_tabs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (tuneMer.IsShiftDCMode)
            {
                return;
            }
            PowerStatus = 1;
            // The chosen shift is the current status profile's, kept with the profiles, even when
            // a user profile has already applied the same shift.
            tuneMer.DefauleStatusProfile.Shift = this.shift_Control.listbox_tabs.SelectedIndex;
            tuneMer.SaveProfiles();
            if (tuneMer.Shift_Data.CurrentShiftType != (Shift.ShiftType)this.shift_Control.listbox_tabs.SelectedIndex)
            {
                
                tuneMer.Shift_Data.CurrentShiftType = (Shift.ShiftType)this.shift_Control.listbox_tabs.SelectedIndex;
                GalvoZa.Properties.Settings.Default.ShiftTypeInAC = this.shift_Control.listbox_tabs.SelectedIndex;
                MainWindow.DefualtSetting.Save();


            
                    if (((MainWindow)System.Windows.Application.Current.MainWindow).PELRAVEL_SocketStatus == MainWindow.SocketStatus.Successful)
                    {
                        ((MainWindow)System.Windows.Application.Current.MainWindow).PELRAVEL_Socket_SystemTuner_ST_GET_SETTINGS_REQ();
                    }
                
            }

            // Index 0 copies the status profile's six CPU core values to the main window and turns
            // CPU overclock on, when CPU overclock is supported. It also applies the profile's GPU
            // core and VRAM values. Any other index turns CPU overclock off and calls
            // SetGPU_OverClock with 0, 0 and false.
            if (this.shift_Control.listbox_tabs.SelectedIndex == 0)
            {
                if (tuneMer.IsSupport_CPU_OverClock)
                {
                    MainWindow.DefualtSetting.Save();
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Intel_CPU_Core_1 = tuneMer.DefauleStatusProfile.CPU_Core_1;
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Intel_CPU_Core_2 = tuneMer.DefauleStatusProfile.CPU_Core_2;
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Intel_CPU_Core_3 = tuneMer.DefauleStatusProfile.CPU_Core_3;
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Intel_CPU_Core_4 = tuneMer.DefauleStatusProfile.CPU_Core_4;
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Intel_CPU_Core_5 = tuneMer.DefauleStatusProfile.CPU_Core_5;
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Intel_CPU_Core_6 = tuneMer.DefauleStatusProfile.CPU_Core_6;

                    ((MainWindow)System.Windows.Application.Current.MainWindow).IsOverClock = true;
                }

                tuneMer.SetGPU_OverClock((int)tuneMer.DefauleStatusProfile.GPU_Core, (int)tuneMer.DefauleStatusProfile.GPU_VRAM, true);

            }
            else
            {
                if (tuneMer.IsSupport_CPU_OverClock)
                {
                    ((MainWindow)System.Windows.Application.Current.MainWindow).IsOverClock = false;
                }

                tuneMer.SetGPU_OverClock(0, 0, false);
            }

            // A User shift sets the power options GUID to the ECO GUID.
            if (tuneMer.Shift_Data.CurrentShiftType == Shift.ShiftType.User)
            {
                tuneMer.Power_Options_GUID = GalvoZa.Properties.Settings.Default.ECO_GUID;
            }
        }
        #region "For Keyboard action"

        /// <summary>
        /// Resets every piece of chord state and clears each hotkeyGrid column. The foreach casts
        /// each child to TextBlock, so every child of hotkeyGrid must be one.
        /// </summary>
        private void hookLayoutSetting()
        {
            this.m_lstKeyInputTemp.Clear();
            this.hookHotkey = "";
            this.m_iKeyDownCounter = 0;
            foreach (TextBlock tb in this.hotkeyGrid.Children)
            {
                tb.Text = ""; ;
            }

            tuneMer.HotkeyCurrentProfile = "";

        }

        /// <summary>
        /// Recording starts only here. The button stays hidden until m_ActHook_KeyUp finishes a
        /// chord.
        /// </summary>
        private void ShortcutBtn_Click(object sender, RoutedEventArgs e)
        {
            hookLayoutSetting();
            isRecord = true;
            ShortcutBtn.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Only clears the grid and shows ShortcutBtn. isRecord is left unchanged, so recording
        /// waits for a ShortcutBtn click.
        /// </summary>
        private void hotkey_button_Click(object sender, RoutedEventArgs e)
        {
            hookLayoutSetting();

            ShortcutBtn.Visibility = System.Windows.Visibility.Visible;
            hotkey_button.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Adds a key to the chord only when the chord has fewer than three keys and the key is not
        /// already held. The held-key check also drops auto-repeat KeyDowns. A fourth key is never
        /// added to the held list, so its KeyUp is ignored as well.
        /// </summary>
        private void UC_Message_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (showIsAlreadyExistMessageBox)
            {
                return;
            }

            if (e.KeyValue != 255 && m_iKeyDownCounter < 3)
            {
                if (!m_lstKeyInputTemp.Contains(e.KeyCode))
                {
                    m_lstKeyInputTemp.Add(e.KeyCode);

                    string text = m_KI.GetKeyString((uint)e.KeyValue, 0);


                    // Example: recording keys whose texts are a and b puts a in column 0 and b in
                    // column 1. HotkeyCurrentProfile becomes "a+b" and hookHotkey becomes "ab".
                    if (isRecord)
                    {
                        TextBlock tb = this.hotkeyGrid.Children[this.m_iKeyDownCounter] as TextBlock;
                        tb.Text = text;
                        if (m_iKeyDownCounter != 0)
                        {
                            tuneMer.HotkeyCurrentProfile += "+";
                        }
                        tuneMer.HotkeyCurrentProfile += text;

                        tuneMer.IsSaveBtn = true;
                        tuneMer.IsCanEnableBtn = true;
                    }

                    hookHotkey = hookHotkey + text;
                    m_iKeyDownCounter++;
                }
            }
        }

        /// <summary>
        /// The chord ends only when its last held key is released. A key that was never added to
        /// the list does nothing here. Any exception raised while the chord is handled is caught
        /// and dropped.
        /// </summary>
        private void m_ActHook_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (showIsAlreadyExistMessageBox)
            {
                return;
            }

            if (e.KeyValue != 255)
            {
                try
                {
                    if (m_lstKeyInputTemp.Contains(e.KeyCode))
                    {
                        m_lstKeyInputTemp.Remove(e.KeyCode);

                        if (m_lstKeyInputTemp.Count == 0)
                        {
                            m_iKeyDownCounter = 0;

                            // For checking shotcut duplication
                            if (isRecord)
                            {
                                // Any HotkeyList entry equal to the new chord is reported. That
                                // entry's three hotkeys are then cleared in Profile[counter],
                                // where counter is the entry's 1-based position. This is the same
                                // +1 offset btn_apply_Click uses.
                                isRecord = false;

                                int counter = 0;
                                foreach (var item in tuneMer.HotkeyList)
                                {
                                    counter++;
                                    if (item == hookHotkey)
                                    {
                                        showIsAlreadyExistMessageBox = true;
                                        // The flag is cleared only after Show returns, so the hook
                                        // ignores keys for as long as the box stays open.
                                        System.Windows.MessageBox.Show((string)resourceDictionary["String_TheShortCut"] + " \"" + item + "\" " + (string)resourceDictionary["String_ IsAlreadyExist"]);
                                        showIsAlreadyExistMessageBox = false;

                                        foreach (TextBlock tb in this.hotkeyGrid.Children)
                                        {
                                            tb.Text = ""; ;
                                        }
                                        tuneMer.Profile[counter].Hotkey1 = "";
                                        tuneMer.Profile[counter].Hotkey2 = "";
                                        tuneMer.Profile[counter].Hotkey3 = "";

                                        tuneMer.HotkeyCurrentProfile = "";

                                    }
                                }

                                hookHotkey = "";
                            }
                            else
                            {
                                //When the keyboard up, call the hotkey text

                                int profileIndex = 0;
                                // A chord with no recorded text matches nothing, so the method
                                // ends here.
                                if (string.IsNullOrWhiteSpace(hookHotkey))
                                {
                                    return;
                                }

                                // profileIndex is the 0-based position of the matching entry and
                                // is used as the comboBox index. Only the first match is applied.
                                foreach (var item in tuneMer.HotkeyList)
                                {
                                    if (item == hookHotkey)
                                    {
                                        // While the name text box has focus, a matching chord is
                                        // treated as typing and nothing is applied.
                                        if (textBox.IsFocused)
                                        {
                                            return;
                                        }

                                        // The selection and the profile command run through the
                                        // control's dispatcher. isEquel records whether the
                                        // profile was already selected before the change.
                                        this.Dispatcher.Invoke(new System.Action(() =>
                                        {

                                            bool isEquel = false;
                                            if (this.comboBox.SelectedIndex == profileIndex)
                                            {
                                                isEquel = true;
                                            }

                                            this.comboBox.SelectedIndex = profileIndex;

                                            // With no user profile active, the matched profile is
                                            // applied. With one active, choosing the same profile
                                            // calls ResetProfileStatusFunction instead, and
                                            // choosing a different one applies it.
                                            if (!tuneMer.IsProfileStatus)
                                            {

                                                tuneMer.FileCommand(profileIndex);
                                                if (((MainWindow)System.Windows.Application.Current.MainWindow).PELRAVEL_SocketStatus == MainWindow.SocketStatus.Successful)
                                                {
                                                    ((MainWindow)System.Windows.Application.Current.MainWindow).PELRAVEL_Socket_SystemTuner_ST_GET_SETTINGS_REQ();
                                                }



                                            }
                                            else
                                            {
                                                if (isEquel)
                                                {
                                                    tuneMer.ResetProfileStatusFunction();
                                                }
                                                else
                                                { 
                                                    tuneMer.FileCommand(profileIndex);
                                                    if (((MainWindow)System.Windows.Application.Current.MainWindow).PELRAVEL_SocketStatus == MainWindow.SocketStatus.Successful)
                                                    {
                                                        ((MainWindow)System.Windows.Application.Current.MainWindow).PELRAVEL_Socket_SystemTuner_ST_GET_SETTINGS_REQ();
                                                    }
                                                }
                                            }

                                        }));


                                        break;
                                    }

                                    profileIndex++;
                                }
                            }

                            // After any ended chord, recording stops and the button that begins a
                            // new recording is shown again.
                            isRecord = false;
                            hotkey_button.Visibility = System.Windows.Visibility.Visible;

                            hookHotkey = "";
                        }
                    }
                }
                catch
                {

                }

            }
        }
        #endregion

        /// <summary>
        /// Saves the recorded keys (the three columns of hotkeyGrid) as the hotkey of the profile
        /// chosen in comboBox.
        /// </summary>
        private void btn_apply_Click(object sender, RoutedEventArgs e)
        {
            // A negative index means no profile is chosen. Otherwise comboBox index n maps to
            // Profile[n + 1], so index 0 saves into Profile[1].
            if (comboBox.SelectedIndex < 0)
                return;
            Profile profile = tuneMer.Profile[comboBox.SelectedIndex + 1];
            profile.Hotkey1 = ((TextBlock)hotkeyGrid.Children[0]).Text;
            profile.Hotkey2 = ((TextBlock)hotkeyGrid.Children[1]).Text;
            profile.Hotkey3 = ((TextBlock)hotkeyGrid.Children[2]).Text;
            tuneMer.SaveProfiles();
            tuneMer.IsSaveBtn = false;
        }

        /// <summary>
        /// Swallows every key so the hotkey box can only be filled by the hook.
        /// </summary>
        private void HoktkeyTextbox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            e.Handled = true;
        }

        private void UC_Message_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
        }

        /// <summary>
        /// Only the exact, case-sensitive text "True" enables the Windows key flag on the hook. Any
        /// other text disables it.
        /// </summary>
        private void controlWindowsKey_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (controlWindowsKey.Text == "True")
            {
                m_ActHook.IsEnabledWindowsKey = true;
            }
            else
            {
                m_ActHook.IsEnabledWindowsKey = false;
            }
        }
    }
}
