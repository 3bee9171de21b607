/*
 * Loads an executable or DLL as a data file, walks its icon group resources, and rebuilds each
 * group into the byte layout of an .ico file so that an Icon can be made from it. The constructor
 * builds every icon and releases the module before it returns, so IconCount and GetIcon only read
 * the stored list. SplitIcon works on any Icon: it saves the icon and copies one image out of the
 * saved bytes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace GalvoZa.Libraries
{
    /// <summary>
    /// Reads the icon groups of an .exe or .dll through the Windows resource API; each group gives
    /// one Icon with all of its images.
    /// </summary>
    public class IconExtractor : IDisposable
    {
        /// <summary>
        /// Maps the file only to read its resources, so none of its code runs.
        /// </summary>
        private const uint LOAD_LIBRARY_AS_DATAFILE = 0x2;
        /// <summary>
        /// These are the standard resource type ids: 3 holds single icon images and 14 the groups
        /// that list them.
        /// </summary>
        private static readonly IntPtr RT_ICON = (IntPtr)3;
        private static readonly IntPtr RT_GROUP_ICON = (IntPtr)14;

        private delegate bool EnumResNameProc(IntPtr hModule, IntPtr lpszType, IntPtr lpszName, IntPtr lParam);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr LoadLibraryEx(string lpFileName, IntPtr hFile, uint dwFlags);
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool FreeLibrary(IntPtr hModule);
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool EnumResourceNames(IntPtr hModule, IntPtr lpszType, EnumResNameProc lpEnumFunc, IntPtr lParam);
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr FindResource(IntPtr hModule, IntPtr lpName, IntPtr lpType);
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr LoadResource(IntPtr hModule, IntPtr hResInfo);
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr LockResource(IntPtr hResData);
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern uint SizeofResource(IntPtr hModule, IntPtr hResInfo);

        private readonly List<Icon> icons = new List<Icon>();

        public IconExtractor(string fileName)
        {
            // A failed load throws with the last Win32 error, for example when the file is
            // missing.
            IntPtr module = LoadLibraryEx(fileName, IntPtr.Zero, LOAD_LIBRARY_AS_DATAFILE);
            if (module == IntPtr.Zero)
                throw new Win32Exception();
            try
            {
                // The callback runs once per group and returns true to keep enumerating; a file
                // with no groups leaves the list empty.
                EnumResourceNames(module, RT_GROUP_ICON, (h, type, name, param) =>
                {
                    icons.Add(new Icon(new MemoryStream(BuildIconFile(h, name))));
                    return true;
                }, IntPtr.Zero);
            }
            finally
            {
                // The module can be freed here because each group's bytes were already copied into
                // managed arrays before its Icon was made.
                FreeLibrary(module);
            }
        }

        public int IconCount
        {
            get { return icons.Count; }
        }

        public Icon GetIcon(int index)
        {
            // An index outside 0 to IconCount - 1 throws ArgumentOutOfRangeException.
            return icons[index];
        }

        /// <summary>
        /// The largest image of the icon (by size, then colour depth), as an icon of its own.
        /// </summary>
        public static Icon SplitIcon(Icon icon)
        {
            byte[] file;
            using (var stream = new MemoryStream())
            {
                icon.Save(stream);
                file = stream.ToArray();
            }
            // The saved .ico starts with a 6-byte header whose image count sits at offset 4.
            int count = BitConverter.ToUInt16(file, 4);
            int best = 0;
            long bestScore = -1;
            for (int i = 0; i < count; i++)
            {
                int entry = 6 + 16 * i;
                // A stored width or height of 0 means 256.
                int width = file[entry] == 0 ? 256 : file[entry];
                int height = file[entry + 1] == 0 ? 256 : file[entry + 1];
                // At usual depths (up to 32 bits) the colour depth stays below the factor 64, so
                // area decides and depth only breaks ties. For example, 48x48 at 8 bits scores
                // 147464, which beats 32x32 at 32 bits (65568). Because the test is a strict >,
                // the first of equal entries is kept.
                long score = (long)width * height * 64 + BitConverter.ToUInt16(file, entry + 6);
                if (score > bestScore)
                {
                    bestScore = score;
                    best = entry;
                }
            }
            // Bytes 8 and 12 of the chosen entry hold the image's length and its offset in the
            // file.
            int size = BitConverter.ToInt32(file, best + 8);
            int offset = BitConverter.ToInt32(file, best + 12);
            var single = new byte[6 + 16 + size];
            Array.Copy(file, 0, single, 0, 6);
            // The header is copied as is and then its count is set to 1.
            single[4] = 1;
            single[5] = 0;
            // The first 12 bytes of the entry (size, colours, planes, depth and length) carry over
            // unchanged; only the offset is rewritten.
            Array.Copy(file, best, single, 6, 12);
            // The single image follows the header and its one entry, at 6 + 16 = 22.
            BitConverter.GetBytes(22).CopyTo(single, 18);
            Array.Copy(file, offset, single, 22, size);
            return new Icon(new MemoryStream(single));
        }

        public void Dispose()
        {
            // This also disposes the icons handed out by GetIcon, so callers must not use them
            // afterwards.
            foreach (Icon icon in icons)
                icon.Dispose();
            icons.Clear();
        }

        /// <summary>
        /// Finds the resource by id and type and copies its bytes out of the loaded module.
        /// </summary>
        private static byte[] ReadResource(IntPtr module, IntPtr name, IntPtr type)
        {
            IntPtr info = FindResource(module, name, type);
            uint size = SizeofResource(module, info);
            byte[] data = new byte[size];
            Marshal.Copy(LockResource(LoadResource(module, info)), data, 0, (int)size);
            return data;
        }

        /// <summary>
        /// Turns a group resource (GRPICONDIR, 14-byte entries naming RT_ICON ids) into the bytes of
        /// an .ico file (ICONDIR, 16-byte entries with offsets to the images).
        /// </summary>
        private static byte[] BuildIconFile(IntPtr module, IntPtr groupName)
        {
            byte[] group = ReadResource(module, groupName, RT_GROUP_ICON);
            int count = BitConverter.ToUInt16(group, 4);
            var images = new List<byte[]>();
            for (int i = 0; i < count; i++)
                images.Add(ReadResource(module, (IntPtr)BitConverter.ToUInt16(group, 6 + 14 * i + 12), RT_ICON));
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write(group, 0, 6);
                // Images start after the header and all the 16-byte entries. With three images the
                // first begins at 54, and the next one starts 54 plus the first image's length.
                int offset = 6 + 16 * count;
                for (int i = 0; i < count; i++)
                {
                    // The first 8 bytes (width, height, colours, reserved, planes and depth) have
                    // the same layout in both kinds of entry.
                    writer.Write(group, 6 + 14 * i, 8);
                    // The image's length and offset, each written as a 4-byte int, complete the
                    // 16-byte .ico entry.
                    writer.Write(images[i].Length);
                    writer.Write(offset);
                    offset += images[i].Length;
                }
                // The images follow in entry order, which matches the offsets written above.
                foreach (byte[] image in images)
                    writer.Write(image);
                return stream.ToArray();
            }
        }
    }
}
