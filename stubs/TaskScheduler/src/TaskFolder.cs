// Stand-in for the Windows Task Scheduler wrapper (Microsoft.Win32.TaskScheduler), which drives
// the Windows COM scheduler that this machine lacks. Registered tasks are kept as files in the
// folder named by MELLALIO_TASKS; nothing is ever run.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

namespace Microsoft.Win32.TaskScheduler
{
    /// <summary>
    /// A folder of registered tasks, one file per task named after the task.
    /// </summary>
    public class TaskFolder
    {
        private readonly string _directory;

        internal TaskFolder(string directory)
        {
            _directory = directory;
        }

        private string FileOf(string name)
        {
            return Path.Combine(_directory, name + ".task.xml");
        }

        /// <summary>
        /// The tasks registered now, read from their files on each call, ordered by name.
        /// </summary>
        public ReadOnlyCollection<Task> Tasks
        {
            get
            {
                List<Task> tasks = new List<Task>();
                if (Directory.Exists(_directory))
                {
                    string[] files = Directory.GetFiles(_directory, "*.task.xml");
                    Array.Sort(files, StringComparer.Ordinal);
                    foreach (string file in files)
                    {
                        string name = Path.GetFileName(file);
                        tasks.Add(new Task(name.Substring(0, name.Length - ".task.xml".Length), TaskFile.Read(file)));
                    }
                }
                return tasks.AsReadOnly();
            }
        }

        /// <summary>
        /// Throws FileNotFoundException when no task of that name is registered.
        /// </summary>
        public void DeleteTask(string name)
        {
            string file = FileOf(name);
            if (!File.Exists(file))
                throw new FileNotFoundException("The task " + name + " does not exist.", file);
            File.Delete(file);
        }

        /// <summary>
        /// Writes the task's file, replacing a task of the same name. The task runs under
        /// logonType, and under userId when one is given (else the definition's UserId); no
        /// password is stored.
        /// </summary>
        public void RegisterTaskDefinition(string path, TaskDefinition definition, TaskCreation createType, string userId,
            string password, TaskLogonType logonType, string sddl = null)
        {
            Directory.CreateDirectory(_directory);
            TaskFile.Write(FileOf(path), definition, userId ?? definition.Principal.UserId, logonType);
        }
    }
}
