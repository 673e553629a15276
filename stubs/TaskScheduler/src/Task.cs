// Stand-in for the Windows Task Scheduler wrapper (Microsoft.Win32.TaskScheduler), which drives
// the Windows COM scheduler that this machine lacks. Registered tasks are kept as files in the
// folder named by MELLALIO_TASKS; nothing is ever run.
namespace Microsoft.Win32.TaskScheduler
{
    /// <summary>
    /// A registered task.
    /// </summary>
    public class Task
    {
        internal Task(string name, TaskDefinition definition)
        {
            Name = name;
            Definition = definition;
        }

        public string Name { get; private set; }

        public TaskDefinition Definition { get; private set; }
    }
}
