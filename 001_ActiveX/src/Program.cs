/*
 * Acts as an install or removal helper chosen by a boolean first argument. With true, it silently
 * registers a COM DLL from its own folder through regsvr32 and waits for that to finish. With
 * false, it undoes an earlier install: it kills two named processes, deletes registry trees in
 * both the 32-bit and 64-bit views, posts a registered message to a named window, and launches a
 * running service's executable with an uninstall switch. It then deletes data folders and two
 * scheduled tasks, and each step swallows its own errors so later steps still run.
 */
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ActiveX
{
    internal class Program
    {
        public static string __FOLDER_PATH_CommonApplicationData__ = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(int hWnd, int hMsg, int wParam, int lParam);
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int RegisterWindowMessage(string lpString);
        private static void Main(string[] args)
        {
            var text = Application.StartupPath;
            // Throws and does nothing when no argument is given or the text is not "true" or
            // "false" (case-insensitive).
            var flag = bool.Parse(args[0]);
            if (flag)
            {
                using (var process = new Process())
                {
                    process.StartInfo.FileName = "regsvr32.exe";
                    // The path is quoted so spaces in the startup folder survive, and /s stops
                    // regsvr32 from showing message boxes.
                    process.StartInfo.Arguments = "/s " + "\"" + text + "\\NAHIMICV3NSControl.dll" + "\"";
                    process.StartInfo.CreateNoWindow = true;
                    process.StartInfo.UseShellExecute = false;
                    process.Start();
                    process.WaitForExit();
                }
            }
            else
            {
                // Only the first matching process is killed, so any further instances keep
                // running.
                var array = Process.GetProcessesByName("Dragon Center");
                if (array.Length != 0)
                {
                    array[0].Kill();
                }
                array = Process.GetProcessesByName("GameCenter-OC");
                if (array.Length != 0)
                {
                    array[0].Kill();
                }
                // The false argument makes a missing key a no-op rather than an exception.
                Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\WOW6432Node\\PELRAVEL\\ActiveX_Service", false);
                // Opening the 64-bit view reaches the native key even when this process runs as
                // 32-bit.
                var registryKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                registryKey.DeleteSubKeyTree("SOFTWARE\\PELRAVEL", false);
                registryKey.Close();
                var num = 1;
                var windowHandle = FindWindow(null, "Dragon Center");
                if (windowHandle != IntPtr.Zero)
                {
                    var hWnd = windowHandle.ToInt32();
                    // RegisterWindowMessage gives the same id for the same string across
                    // processes, so the target window can recognise it; wParam is 1 and lParam is
                    // 0.
                    var num2 = RegisterWindowMessage("DragonCenter_Updaer");
                    var wParam = num;
                    var intPtr = IntPtr.Zero;
                    SendMessage(hWnd, num2, wParam, intPtr.ToInt32());
                }
                var array2 = Process.GetProcessesByName("PELRAVEL_ActiveX_Service");
                if (array2.Length != 0)
                {
                    // MainModule can throw, or give no path that starts, when the service runs in
                    // another session or with higher rights; the clean-up below goes on then.
                    try
                    {
                        var fileName = array2[0].MainModule.FileName;
                        var process2 = new Process();
                        process2.StartInfo.FileName = fileName;
                        process2.StartInfo.Arguments = "-msiuninstall";
                        // The uninstall is not awaited, so it runs alongside the clean-up that
                        // follows.
                        process2.Start();
                    }
                    catch (Exception)
                    {
                    }
                }
                try
                {
                    var text2 = Path.Combine(__FOLDER_PATH_CommonApplicationData__, "PELRAVEL");
                    var folderPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\temp";
                    // This is recorded before the deletes, so the Documents temp folder is removed
                    // only when the data folder existed beforehand.
                    var flag2 = !Directory.Exists(Path.Combine(text2, "Dragon Center"));
                    FolderDelete(Path.Combine(text2, "Dragon Center"));
                    FolderDelete(Path.Combine(text2, "Dragon Center Updater"));
                    if (!flag2)
                    {
                        FolderDelete(folderPath);
                    }
                    // File.Delete ignores a missing file but throws for a missing folder, which
                    // the catch absorbs.
                    File.Delete(text2 + "\\" + "application.txt");
                }
                catch (Exception)
                {
                }
                using (var taskService = new TaskService())
                {
                    // Each task deletion has its own try, so a missing first task does not stop
                    // the second from being removed.
                    try
                    {
                        taskService.RootFolder.DeleteTask("PELRAVEL_Dragon Center");
                    }
                    catch
                    {
                    }
                    try
                    {
                        taskService.RootFolder.DeleteTask("Dragon_Center_updater");
                    }
                    catch
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Deletes recursively; a missing, locked or access-denied folder is silently ignored.
        /// </summary>
        private static void FolderDelete(string filePath)
        {
            try
            {
                Directory.Delete(filePath, true);
            }
            catch
            {
            }
        }
        private static void FolderMove(string sourcefilePath, string destFilePath)
        {
            try
            {
                Directory.Move(sourcefilePath, destFilePath);
            }
            catch
            {
            }
        }
    }
}
