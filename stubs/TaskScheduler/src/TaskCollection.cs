// Stand-in for the Windows Task Scheduler wrapper (Microsoft.Win32.TaskScheduler), which drives
// the Windows COM scheduler that this machine lacks. Registered tasks are kept as files in the
// folder named by MELLALIO_TASKS; nothing is ever run.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Win32.TaskScheduler
{
    /// <summary>
    /// The tasks of a folder, as they were when the collection was read.
    /// </summary>
    public class TaskCollection : ReadOnlyCollection<Task>
    {
        internal TaskCollection(IList<Task> tasks)
            : base(tasks)
        {
        }
    }
}
