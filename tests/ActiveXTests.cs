using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace GalvoZa.Tests
{
    /// <summary>
    /// Runs the built ActiveX.exe under Mono, with the stand-ins from the README's environment, in
    /// a folder of its own and with its own HOME.
    /// </summary>
    public class ActiveXTests : IDisposable
    {
        private static readonly string Data = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PELRAVEL");
        private readonly string root = Path.Combine(Path.GetTempPath(), "activex-" + Guid.NewGuid().ToString("N"));
        private readonly string home;
        private readonly string exe;

        public ActiveXTests()
        {
            home = Path.Combine(root, "home");
            Directory.CreateDirectory(home);
            foreach (var file in new[] { "ActiveX.exe", "Stubs.dll" })
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(ActiveXTests).Assembly.Location), file), Path.Combine(root, file));
            exe = Path.Combine(root, "ActiveX.exe");
            // Mono keeps HKEY_LOCAL_MACHINE in the folder this names; the child inherits it.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(root, "registry"));
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        private int Run(string arg, string setpriv = null)
        {
            var command = "\"" + exe + "\" " + arg;
            var info = setpriv == null ? new ProcessStartInfo("mono", command) : new ProcessStartInfo("setpriv", setpriv + " mono " + command);
            info.UseShellExecute = false;
            info.EnvironmentVariables["HOME"] = home;
            using (var process = Process.Start(info))
            {
                Assert.True(process.WaitForExit(60000));
                return process.ExitCode;
            }
        }

        [Fact]
        public void TrueRegistersTheControlBesideTheProgram()
        {
            var dll = Path.Combine(root, "NAHIMICV3NSControl.dll");
            File.WriteAllText(dll, "");

            Assert.Equal(0, Run("true"));

            Assert.Equal(new[] { dll }, File.ReadAllLines(Path.Combine(home, ".regsvr32", "registrations")));
        }

        private string[] SetUpInstall(bool withDragonCenterFolder)
        {
            Registry.LocalMachine.CreateSubKey("SOFTWARE\\WOW6432Node\\PELRAVEL\\ActiveX_Service").Close();
            Registry.LocalMachine.CreateSubKey("SOFTWARE\\PELRAVEL\\Dragon Center").Close();
            if (withDragonCenterFolder)
                Directory.CreateDirectory(Path.Combine(Data, "Dragon Center"));
            Directory.CreateDirectory(Path.Combine(Data, "Dragon Center Updater"));
            File.WriteAllText(Path.Combine(Data, "application.txt"), "");
            Directory.CreateDirectory(Path.Combine(home, "temp"));
            var tasks = Path.Combine(home, ".local", "share", "TaskScheduler");
            Directory.CreateDirectory(tasks);
            var taskFiles = new[] { Path.Combine(tasks, "PELRAVEL_Dragon Center"), Path.Combine(tasks, "Dragon_Center_updater") };
            foreach (var task in taskFiles)
                File.WriteAllText(task, "");
            return taskFiles;
        }

        [Fact]
        public void FalseRemovesTheInstallation()
        {
            var tasks = SetUpInstall(true);
            var sleeper = Path.Combine(root, "GameCenter-OC");
            File.Copy("/bin/sleep", sleeper);
            File.SetAttributes(sleeper, FileAttributes.Normal);
            Process.Start("chmod", "+x \"" + sleeper + "\"").WaitForExit();
            using (var app = Process.Start(sleeper, "120"))
            {
                Assert.Equal(0, Run("false"));

                Assert.True(app.WaitForExit(10000));
            }
            // This process caches the keys it opened, so the child's deletions are read from the
            // store's folders (one a key, in lower case).
            var software = Path.Combine(root, "registry", "LocalMachine", "software");
            Assert.False(Directory.Exists(Path.Combine(software, "wow6432node", "pelravel", "activex_service")));
            Assert.False(Directory.Exists(Path.Combine(software, "pelravel")));
            Assert.False(Directory.Exists(Path.Combine(Data, "Dragon Center")));
            Assert.False(Directory.Exists(Path.Combine(Data, "Dragon Center Updater")));
            Assert.False(File.Exists(Path.Combine(Data, "application.txt")));
            Assert.False(Directory.Exists(Path.Combine(home, "temp")));
            Assert.All(tasks, task => Assert.False(File.Exists(task)));
        }

        [Fact]
        public void FalseGoesOnWhenTheServiceCannotBeRead()
        {
            var tasks = SetUpInstall(true);
            // The service runs as another user and the helper may not read other users'
            // processes, so the service's main module gives no path that starts.
            using (var service = Process.Start("setpriv", "--reuid=65534 --regid=65534 --clear-groups bash -c 'exec -a PELRAVEL_ActiveX_Service sleep 120'"))
            {
                for (var i = 0; i < 100 && !File.ReadAllText("/proc/" + service.Id + "/cmdline").StartsWith("PELRAVEL_ActiveX_Service"); i++)
                    System.Threading.Thread.Sleep(50);
                try
                {
                    Assert.Equal(0, Run("false", "--bounding-set=-sys_ptrace --inh-caps=-sys_ptrace"));
                }
                finally
                {
                    service.Kill();
                }
            }
            Assert.False(Directory.Exists(Path.Combine(Data, "Dragon Center")));
            Assert.All(tasks, task => Assert.False(File.Exists(task)));
        }

        [Fact]
        public void FalseKeepsDocumentsTempWhenTheDataFolderWasMissing()
        {
            SetUpInstall(false);

            Assert.Equal(0, Run("false"));

            Assert.True(Directory.Exists(Path.Combine(home, "temp")));
            Assert.False(Directory.Exists(Path.Combine(Data, "Dragon Center Updater")));
        }
    }
}
