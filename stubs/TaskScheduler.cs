// Stand-in for the Windows Task Scheduler service (Microsoft.Win32.TaskScheduler), which cannot
// run without Windows. Only what ActiveX.exe calls: a task is one file in a folder under the
// user's local application data; deleting a task that does not exist throws, as the real one does.
using System;
using System.IO;

namespace Microsoft.Win32.TaskScheduler
{
    public sealed class TaskService : IDisposable
    {
        public TaskFolder RootFolder { get; } = new TaskFolder(Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TaskScheduler"));

        public void Dispose() { }
    }

    public sealed class TaskFolder
    {
        private readonly string folder;

        internal TaskFolder(string folder)
        {
            this.folder = folder;
        }

        public void DeleteTask(string taskName)
        {
            var file = Path.Combine(folder, taskName);
            if (!File.Exists(file))
                throw new FileNotFoundException("The task does not exist.", taskName);
            File.Delete(file);
        }
    }
}
