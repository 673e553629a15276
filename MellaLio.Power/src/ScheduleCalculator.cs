/*
 * Picks the power task that should be in effect now. It collects every scheduled start in the past
 * eight days that has already passed, keyed by time, and returns the latest one.
 */
using System;
using System.Collections.Generic;

namespace MellaLio
{
    public static class ScheduleCalculator
    {

        public static PowerTask GetCurrentlyApplicablePowerTask(PowerTaskCollection ptc)
        {
            SortedDictionary<DateTime, PowerTask> events = ScheduleCalculator.GetWeeklyEvents(ptc);
            PowerTask retval = null;
            // The dictionary iterates in ascending time order, so the last pair is the most recent
            // past start. With no events, the result stays null.
            foreach (KeyValuePair<DateTime, PowerTask> item in events)
            {
                retval = item.Value;
            }
            return retval;
        }

        public static SortedDictionary<DateTime, PowerTask> GetWeeklyEvents(PowerTaskCollection tasks)
        {

            DateTime now = DateTime.Now;

            SortedDictionary<DateTime, PowerTask> retval = new SortedDictionary<DateTime, PowerTask>();

            // i runs from 0 to -7, so today and the seven days before are checked. A Monday 09:00
            // task checked at Monday 08:00 is still found through last Monday.
            for (Int32 i = 0; i >= -7; i--)
            {
                DateTime date = now.AddDays(i);

                foreach (PowerTask pt in tasks)
                {
                    if (pt.PowerScheme.OccursOnDay(date))
                    {

                        DateTime potentialEvent = date.Date.Add(pt.PowerScheme.StartTime.TimeOfDay);

                        if (potentialEvent < now)
                            retval.Add(potentialEvent, pt);

                    }
                }
            }

            return retval;

        }
    }
}
