using GalvoZa.Libraries;

namespace GalvoZa.Controls.TuneMgr
{
    /// <summary>
    /// The display colour theme, kept by the local hardware service.
    /// </summary>
    public static class ColorTheme
    {
        /// <summary>
        /// The theme in use; 0 when the service knows none.
        /// </summary>
        public static int GetColorThemeValue()
        {
            int value;
            return int.TryParse(Helpers.LocalService("colortheme/mode?get theme"), out value) ? value : 0;
        }

        internal static void SetColorThemeValue(int value)
        {
            Helpers.LocalService("colortheme/mode?set theme " + value);
        }
    }
}
