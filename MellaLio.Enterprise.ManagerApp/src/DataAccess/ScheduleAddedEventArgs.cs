/*
 * Carries the power schedule that IRepository's ScheduleAdded event reports; the constructor
 * stores it, and since the setter is public a handler may swap it.
 */
using System;
using MellaLio.Common;

namespace MellaLio.Enterprise.ManagerApp.DataAccess
{
    public class ScheduleAddedEventArgs : EventArgs
    {
        public ScheduleAddedEventArgs(PowerSchedule schedule)
        {
            this.Schedule = schedule;
        }

        private PowerSchedule _schedule;
        public PowerSchedule Schedule
        {
            get { return _schedule; }
            set { _schedule = value; }
        }
    }
}
