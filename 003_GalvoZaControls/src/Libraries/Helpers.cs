using System;
using System.Diagnostics;
using System.IO;
using System.Windows;

namespace GalvoZa.Libraries
{
    public static class Helpers
    {
        private static readonly object logLock = new object();

        /// <summary>
        /// Appends a time-stamped line to the log file in the settings folder; a failure to write
        /// is ignored.
        /// </summary>
        public static void Log(string text)
        {
            try
            {
                string file = FileProcess.CombinePath(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__, Constants.__FN_LOG__);
                lock (logLock)
                {
                    FileProcess.FileExistence(file);
                    File.AppendAllText(file, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + text + Environment.NewLine);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes the text to the debugger's output, and shows it in a message box too when
        /// showMessageBox is true.
        /// </summary>
        public static void ShowDebug(string text, bool showMessageBox)
        {
            Debug.WriteLine(text);
            if (showMessageBox)
                MessageBox.Show(text);
        }

        /// <summary>
        /// Sends "GET http://localhost:5673/&lt;query&gt;" to the local hardware service through
        /// MainWindow.HttpWebCommand and gives its answer. Callable from any thread.
        /// </summary>
        public static string LocalService(string query)
        {
            var main = (MainWindow)Application.Current.Dispatcher.Invoke(new Func<Window>(() => Application.Current.MainWindow));
            return main.HttpWebCommand(Constants.__URL_LOCAL_SERVICE__ + query);
        }
    }
}
