// Stand-in for the Windows Task Scheduler wrapper (Microsoft.Win32.TaskScheduler), which drives
// the Windows COM scheduler that this machine lacks. Registered tasks are kept as files in the
// folder named by MELLALIO_TASKS; nothing is ever run.
namespace Microsoft.Win32.TaskScheduler
{
    /// <summary>
    /// Starts the task once, at StartBoundary.
    /// </summary>
    public class TimeTrigger : Trigger
    {
    }
}
