// Stand-in for the Windows Task Scheduler wrapper (Microsoft.Win32.TaskScheduler), which drives
// the Windows COM scheduler that this machine lacks. Registered tasks are kept as files in the
// folder named by MELLALIO_TASKS; nothing is ever run.
using System.Collections.Generic;

namespace Microsoft.Win32.TaskScheduler
{
    /// <summary>
    /// What a task is: its description, triggers, actions, account and settings.
    /// </summary>
    public class TaskDefinition
    {
        internal TaskDefinition()
        {
            RegistrationInfo = new TaskRegistrationInfo();
            Triggers = new TriggerCollection();
            Actions = new List<Action>();
            Principal = new TaskPrincipal();
            Settings = new TaskSettings();
        }

        public TaskRegistrationInfo RegistrationInfo { get; private set; }

        public TriggerCollection Triggers { get; private set; }

        public List<Action> Actions { get; private set; }

        public TaskPrincipal Principal { get; private set; }

        public TaskSettings Settings { get; private set; }
    }
}
