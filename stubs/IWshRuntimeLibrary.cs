// Stand-in for the Windows Script Host object model (IWshRuntimeLibrary, a COM library; there is
// no COM here). Only what the app uses: WshShell.CreateShortcut(path) gives an IWshShortcut whose
// TargetPath is read from the .lnk file itself (the Shell Link format's LinkInfo local path).
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string TargetPath { get; }
    }

    public class WshShell
    {
        public object CreateShortcut(string pathLink)
        {
            return new Shortcut(pathLink);
        }

        private sealed class Shortcut : IWshShortcut
        {
            private const int HasLinkTargetIdList = 0x1;
            private const int HasLinkInfo = 0x2;
            private const int VolumeIdAndLocalBasePath = 0x1;
            private readonly string path;

            public Shortcut(string path)
            {
                this.path = path;
            }

            /// <summary>
            /// Empty when the link holds no local path.
            /// </summary>
            public string TargetPath
            {
                get
                {
                    byte[] data = File.ReadAllBytes(path);
                    if (data.Length < 0x4C || BitConverter.ToInt32(data, 0) != 0x4C)
                        throw new InvalidDataException("Not a shell link: " + path);
                    int flags = BitConverter.ToInt32(data, 0x14);
                    int offset = 0x4C;
                    if ((flags & HasLinkTargetIdList) != 0)
                        offset += 2 + BitConverter.ToUInt16(data, offset);
                    if ((flags & HasLinkInfo) == 0)
                        return "";
                    int infoFlags = BitConverter.ToInt32(data, offset + 8);
                    if ((infoFlags & VolumeIdAndLocalBasePath) == 0)
                        return "";
                    string basePath = ReadString(data, offset + BitConverter.ToInt32(data, offset + 16));
                    string suffix = ReadString(data, offset + BitConverter.ToInt32(data, offset + 24));
                    return basePath + suffix;
                }
            }

            private static string ReadString(byte[] data, int start)
            {
                int end = Array.IndexOf(data, (byte)0, start);
                return Encoding.Default.GetString(data, start, end - start);
            }
        }
    }
}
