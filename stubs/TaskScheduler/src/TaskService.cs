// Stand-in for the Windows Task Scheduler wrapper (Microsoft.Win32.TaskScheduler), which drives
// the Windows COM scheduler that this machine lacks. Registered tasks are kept as files in the
// folder named by MELLALIO_TASKS; nothing is ever run.
using System;
using System.IO;

namespace Microsoft.Win32.TaskScheduler
{
    /// <summary>
    /// Entry to the scheduler: its folders and new task definitions.
    /// </summary>
    public class TaskService : IDisposable
    {
        /// <summary>
        /// The folder of registered tasks: MELLALIO_TASKS, or mellalio-tasks in the temp folder.
        /// </summary>
        internal static string StoreDirectory
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("MELLALIO_TASKS");
                return String.IsNullOrEmpty(dir) ? Path.Combine(Path.GetTempPath(), "mellalio-tasks") : dir;
            }
        }

        public TaskFolder RootFolder
        {
            get { return GetFolder("\\"); }
        }

        /// <summary>
        /// A folder path such as "\\" or "\\Sub\\Folder", below the store's folder.
        /// </summary>
        public TaskFolder GetFolder(string folderName)
        {
            string dir = StoreDirectory;
            foreach (string part in folderName.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
                dir = Path.Combine(dir, part);
            return new TaskFolder(dir);
        }

        public TaskDefinition NewTask()
        {
            return new TaskDefinition();
        }

        /// <summary>
        /// Each call reads or writes the task files itself, so no connection stays open.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
