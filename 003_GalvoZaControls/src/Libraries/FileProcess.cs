using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

namespace GalvoZa.Libraries
{
    public static class FileProcess
    {
        public static string CombinePath(params string[] paths)
        {
            return Path.Combine(paths);
        }

        /// <summary>
        /// Starts the program on a worker thread, so the UI thread does not wait for it; a failure
        /// is logged.
        /// </summary>
        public static void StartExecutionThread(string path)
        {
            Task.Run(() =>
            {
                try
                {
                    Process.Start(new ProcessStartInfo(path) { WorkingDirectory = Path.GetDirectoryName(path), UseShellExecute = true });
                }
                catch (System.Exception ex)
                {
                    Helpers.Log("Start \"" + path + "\" failed. " + ex.Message);
                }
            });
        }

        /// <summary>
        /// Creates the file's folder and an empty file when they are missing.
        /// </summary>
        public static void FileExistence(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            if (!File.Exists(path))
                File.Create(path).Dispose();
        }
    }
}
