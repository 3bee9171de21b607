/*
 * Turns a file path into a frozen WPF image taken from the shell's system image list of the
 * requested size, and reports whether that image fills only a small corner. addToDic checks a
 * static cache keyed by path and size and fetches and stores the image on a miss. It then rescans
 * the pixels on every call to set IssmallSize, so the flag always describes the image just
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GalvoZa.Converters
{
    /// <summary>
    /// Gets a file's icon from the Windows shell (SHGetFileInfo and the system image list of the
    /// asked size), and keeps each one it made by file and size.
    /// </summary>
    public class FileToIconConverter
    {
        /// <summary>
        /// jumbo is the shell's 256x256 image list (SHIL_JUMBO).
        /// </summary>
        public enum IconSize
        {
            jumbo = 4
        }

        private const uint SHGFI_SYSICONINDEX = 0x4000;
        private const int ILD_TRANSPARENT = 0x1;
        /// <summary>
        /// Must equal the Guid on IImageList below; SHGetImageList uses it to choose the interface
        /// it returns.
        /// </summary>
        private static readonly Guid IID_IImageList = new Guid("46EB5926-582E-4017-9FDF-E8998DAA0950");
        /// <summary>
        /// Static, so every converter instance shares the cache; entries are never removed.
        /// </summary>
        private static readonly Dictionary<string, ImageSource> dic = new Dictionary<string, ImageSource>();

        /// <summary>
        /// The layout must mirror the shell's structure: field order and the fixed lengths of 260
        /// and 80 characters set its size, which is passed as cbFileInfo.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        /// <summary>
        /// COM methods are called by vtable slot, so these declarations must keep this exact order
        /// even though only GetIcon is used.
        /// </summary>
        [ComImport]
        [Guid("46EB5926-582E-4017-9FDF-E8998DAA0950")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IImageList
        {
            [PreserveSig] int Add(IntPtr hbmImage, IntPtr hbmMask, ref int pi);
            [PreserveSig] int ReplaceIcon(int i, IntPtr hicon, ref int pi);
            [PreserveSig] int SetOverlayImage(int iImage, int iOverlay);
            [PreserveSig] int Replace(int i, IntPtr hbmImage, IntPtr hbmMask);
            [PreserveSig] int AddMasked(IntPtr hbmImage, int crMask, ref int pi);
            [PreserveSig] int Draw(IntPtr pimldp);
            [PreserveSig] int Remove(int i);
            [PreserveSig] int GetIcon(int i, int flags, ref IntPtr picon);
        }

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);
        [DllImport("shell32.dll", EntryPoint = "#727")]
        private static extern int SHGetImageList(int iImageList, ref Guid riid, out IImageList ppv);
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// True when the last icon holds only a small image (48x48 at most) in its top-left corner,
        /// the shell's answer for files without a large icon.
        /// </summary>
        public bool IssmallSize { get; private set; }

        public ImageSource addToDic(string fileName, IconSize size)
        {
            // For example "C:\a.exe|jumbo"; the same path asked at another size gets its own
            // entry.
            string key = fileName + "|" + size;
            ImageSource image;
            if (!dic.TryGetValue(key, out image))
            {
                image = GetIcon(fileName, size);
                dic[key] = image;
            }
            IssmallSize = IsSmallImage((BitmapSource)image);
            return image;
        }

        private static ImageSource GetIcon(string fileName, IconSize size)
        {
            var info = new SHFILEINFO();
            // With SHGFI_SYSICONINDEX the call fills iIcon, the file's index in the system image
            // list.
            SHGetFileInfo(fileName, 0, ref info, (uint)Marshal.SizeOf(info), SHGFI_SYSICONINDEX);
            Guid iid = IID_IImageList;
            IImageList list;
            // A failing HRESULT from either shell call is thrown as an exception, and nothing is
            // added to the cache.
            Marshal.ThrowExceptionForHR(SHGetImageList((int)size, ref iid, out list));
            IntPtr hIcon = IntPtr.Zero;
            Marshal.ThrowExceptionForHR(list.GetIcon(info.iIcon, ILD_TRANSPARENT, ref hIcon));
            try
            {
                BitmapSource source = Imaging.CreateBitmapSourceFromHIcon(hIcon, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                source.Freeze();
                return source;
            }
            finally
            {
                // The icon handle from GetIcon must be destroyed by the caller; finally does so
                // even when the conversion throws.
                DestroyIcon(hIcon);
            }
        }

        private static bool IsSmallImage(BitmapSource source)
        {
            // Converted to Bgra32 so every pixel is 4 bytes with alpha at offset 3, whatever the
            // source format.
            var bitmap = new FormatConvertedBitmap(source, PixelFormats.Bgra32, null, 0);
            int width = bitmap.PixelWidth, height = bitmap.PixelHeight;
            var pixels = new byte[width * height * 4];
            bitmap.CopyPixels(pixels, width * 4, 0);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    if ((x >= 48 || y >= 48) && pixels[(y * width + x) * 4 + 3] != 0)
                        return false;
            return true;
        }
    }
}
