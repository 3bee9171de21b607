using System.Windows.Media;

namespace GalvoZa.Controls.AppMgr
{
    /// <summary>
    /// One launcher entry; a blank one (no File) marks the free place at the end of the list.
    /// </summary>
    public class AppItem
    {
        public string File { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Saved as its type name only, and rebuilt from File on every load.
        /// </summary>
        public ImageSource IconImage { get; set; }
        public string Description { get; set; }
        public string Size { get; set; }
        public string Tag { get; set; }
    }

    public class TagItem
    {
        public string Name { get; set; }
        public bool IsNotDefaultTag { get; set; }
    }

    /// <summary>
    /// A bundled vendor tool: its texts by language and its install path.
    /// </summary>
    public class Description_PELRAVEL_Project
    {
        public string Item { get; set; }
        public string CN { get; set; }
        public string RU { get; set; }
        public string TW { get; set; }
        public string US { get; set; }
        public string ImagePath { get; set; }
    }
}
