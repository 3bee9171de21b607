using System.Windows.Controls;

namespace GalvoZa.Controls.TuneMgr.TuneMarSubControl
{
    public partial class Shift_Control : UserControl
    {
        public Shift_Control()
        {
            InitializeComponent();
        }
    }
}
