// Stand-in for the Windows Task Scheduler wrapper (Microsoft.Win32.TaskScheduler), which drives
// the Windows COM scheduler that this machine lacks. Registered tasks are kept as files in the
// folder named by MELLALIO_TASKS; nothing is ever run.
namespace Microsoft.Win32.TaskScheduler
{
    /// <summary>
    /// When a task may start and stop.
    /// </summary>
    public class TaskSettings
    {
        public bool RunOnlyIfLoggedOn { get; set; }

        public bool WakeToRun { get; set; }

        public bool DisallowStartIfOnBatteries { get; set; }

        public bool StopIfGoingOnBatteries { get; set; }

        public bool StartWhenAvailable { get; set; }
    }
}
