/*
 * Carries the power schedule that IRepository's ScheduleDeleted event reports; the constructor
 * stores it, and since the setter is public a handler may swap it.
 */
using System;
using MellaLio.Common;

namespace MellaLio.Enterprise.ManagerApp.DataAccess
{
    public class ScheduleDeletedEventArgs : EventArgs
    {
        public ScheduleDeletedEventArgs(PowerSchedule schedule)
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
