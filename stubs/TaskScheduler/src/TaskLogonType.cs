// Stand-in for the Windows Task Scheduler wrapper (Microsoft.Win32.TaskScheduler), which drives
// the Windows COM scheduler that this machine lacks. Registered tasks are kept as files in the
// folder named by MELLALIO_TASKS; nothing is ever run.
namespace Microsoft.Win32.TaskScheduler
{
    /// <summary>
    /// How the account of a task logs on.
    /// </summary>
    public enum TaskLogonType
    {
        InteractiveToken = 3,
        ServiceAccount = 5
    }
}
