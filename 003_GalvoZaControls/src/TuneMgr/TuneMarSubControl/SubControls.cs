using System.Windows.Controls;

namespace GalvoZa.Controls.TuneMgr.TuneMarSubControl
{
    /// <summary>
    /// Places of ProfileControl's layout that hold no controls of their own yet.
    /// </summary>
    public class Fan_Control : UserControl
    {
    }

    public class Nahimic2 : UserControl
    {
    }

    public class ColorTheme_Control : UserControl
    {
    }
}

namespace GalvoZa.Controls.TuneMgr
{
    public class AddAppControl : UserControl
    {
    }
}
