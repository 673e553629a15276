// Stand-in for the Windows Task Scheduler wrapper (Microsoft.Win32.TaskScheduler), which drives
// the Windows COM scheduler that this machine lacks. Registered tasks are kept as files in the
// folder named by MELLALIO_TASKS; nothing is ever run.
using System;

namespace Microsoft.Win32.TaskScheduler
{
    /// <summary>
    /// Repeats a started task every Interval for Duration (zero: no end).
    /// </summary>
    public class RepetitionPattern
    {
        public TimeSpan Interval { get; set; }

        public TimeSpan Duration { get; set; }

        public bool StopAtDurationEnd { get; set; }
    }
}
