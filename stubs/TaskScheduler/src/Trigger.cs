// Stand-in for the Windows Task Scheduler wrapper (Microsoft.Win32.TaskScheduler), which drives
// the Windows COM scheduler that this machine lacks. Registered tasks are kept as files in the
// folder named by MELLALIO_TASKS; nothing is ever run.
using System;

namespace Microsoft.Win32.TaskScheduler
{
    /// <summary>
    /// When a task starts: from StartBoundary, until EndBoundary, repeated by Repetition.
    /// </summary>
    public abstract class Trigger
    {
        protected Trigger()
        {
            EndBoundary = DateTime.MaxValue;
            Repetition = new RepetitionPattern();
        }

        public string Id { get; set; }

        public DateTime StartBoundary { get; set; }

        public DateTime EndBoundary { get; set; }

        public RepetitionPattern Repetition { get; private set; }
    }
}
