// Stand-in for the Windows Task Scheduler wrapper (Microsoft.Win32.TaskScheduler), which drives
// the Windows COM scheduler that this machine lacks. Registered tasks are kept as files in the
// folder named by MELLALIO_TASKS; nothing is ever run.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Win32.TaskScheduler
{
    public class TriggerCollection : IEnumerable<Trigger>
    {
        private readonly List<Trigger> _triggers = new List<Trigger>();

        /// <summary>
        /// Adds the trigger and returns it, so the caller can go on setting it.
        /// </summary>
        public Trigger Add(Trigger unboundTrigger)
        {
            _triggers.Add(unboundTrigger);
            return unboundTrigger;
        }

        public IEnumerator<Trigger> GetEnumerator()
        {
            return _triggers.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
