using System.Windows;

namespace GalvoZa
{
    public partial class App : Application
    {
    }
}
