/*
 * Code-behind of a user control defined wholly by its XAML.
 */
using System.Windows.Controls;

namespace GalvoZa.Controls.TuneMgr.TuneMarSubControl
{
    public partial class LED_Control : UserControl
    {
        public LED_Control()
        {
            InitializeComponent();
        }
    }
}
