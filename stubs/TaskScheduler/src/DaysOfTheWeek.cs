// Stand-in for the Windows Task Scheduler wrapper (Microsoft.Win32.TaskScheduler), which drives
// the Windows COM scheduler that this machine lacks. Registered tasks are kept as files in the
// folder named by MELLALIO_TASKS; nothing is ever run.
using System;

namespace Microsoft.Win32.TaskScheduler
{
    /// <summary>
    /// The days of a weekly trigger, with the same bits as MellaLio's DaysOfWeek.
    /// </summary>
    [Flags]
    public enum DaysOfTheWeek : short
    {
        Sunday = 1,
        Monday = 2,
        Tuesday = 4,
        Wednesday = 8,
        Thursday = 16,
        Friday = 32,
        Saturday = 64
    }
}
