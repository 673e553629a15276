// Stand-in for the Windows Task Scheduler wrapper (Microsoft.Win32.TaskScheduler), which drives
// the Windows COM scheduler that this machine lacks. Registered tasks are kept as files in the
// folder named by MELLALIO_TASKS; nothing is ever run.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Win32.TaskScheduler
{
    public class ActionCollection : IEnumerable<Action>
    {
        private readonly List<Action> _actions = new List<Action>();

        public Action Add(Action action)
        {
            _actions.Add(action);
            return action;
        }

        public IEnumerator<Action> GetEnumerator()
        {
            return _actions.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
