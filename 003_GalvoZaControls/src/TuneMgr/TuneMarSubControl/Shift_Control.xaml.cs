using System.Windows;
using System.Windows.Controls;

namespace GalvoZa.Controls.TuneMgr.TuneMarSubControl
{
    public partial class Shift_Control : UserControl
    {
        public Shift_Control()
        {
            InitializeComponent();
            // A machine with the DC shift mode sets its shift through listbox_tabs_DC_Mode alone.
            if (((TuneMgr)Application.Current.FindResource("TuneMgrDataSource")).IsShiftDCMode)
            {
                listbox_tabs.Visibility = Visibility.Collapsed;
                listbox_tabs_DC_Mode.Visibility = Visibility.Visible;
            }
        }
    }
}
