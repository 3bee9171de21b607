using System.ComponentModel;
using System.Windows;

namespace GalvoZa.Controls.TuneMgr.TuneMarSubControl
{
    /// <summary>
    /// Tells what the app did when a VR headset became active. It is hidden, never closed, so it
    /// can be shown again.
    /// </summary>
    public partial class VR_Notice_Window : Window
    {
        public enum VR_Status
        {
            VR_ON_NahimicON,
            VR_ON_NahimicOFF,
            VR_OFF_NahimicON,
            None,
            Only_VR_Ready
        }

        private VR_Status m_VR_Status = VR_Status.None;

        public VR_Notice_Window()
        {
            InitializeComponent();
            Closing += VR_Notice_Window_Closing;
        }

        /// <summary>
        /// Shows the text of the status (VR_Notice_&lt;status&gt; of the string dictionary); the
        /// button that turns VR and Nahimic VR on is offered only while one of them is off.
        /// </summary>
        public VR_Status M_VR_Status
        {
            get { return m_VR_Status; }
            set
            {
                m_VR_Status = value;
                txt_notice.SetResourceReference(System.Windows.Controls.TextBlock.TextProperty, "VR_Notice_" + value);
                btn_reset_Copy.Visibility = value == VR_Status.VR_ON_NahimicON || value == VR_Status.Only_VR_Ready
                    ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// Prepares the window before its first showing: centred on the screen and activated when
        /// shown. (The app's window may not have been shown yet, so it cannot be the owner.)
        /// </summary>
        public void iniSetWindow()
        {
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ShowActivated = true;
        }

        private void btn_close_Click(object sender, RoutedEventArgs e)
        {
            Hide();
        }

        private void VR_Notice_Window_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            Hide();
        }
    }
}
