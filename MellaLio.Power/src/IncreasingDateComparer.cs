using System;
using System.Collections.Generic;

namespace MellaLio
{
    /// <summary>
    /// Orders PowerTasks by the start time of their schemes, earliest first.
    /// </summary>
    public class IncreasingDateComparer : IComparer<PowerTask>
    {
        public int Compare(PowerTask x, PowerTask y)
        {
            return x.PowerScheme.StartTime.CompareTo(y.PowerScheme.StartTime);
        }
    }
}
