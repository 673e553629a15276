/*
 * Wraps one PowerScheme from a schedule and writes every change straight into it, raising change
 * notices so bindings refresh. Start days appear as seven booleans over the StartDays flags.
 * Timeouts appear as Duration objects built from the scheme's raw values and stored back as those
 * values. Lock and media-sharing behaviours appear as enum values, with dictionaries of choices
 * for the view. Removal goes through the owning ScheduleViewModel, which keeps the schedule and
 * its plan list together. Validation comes from the scheme, with each day's error redirected to
 * StartDays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using MellaLio.Common;
using MellaLio.Enterprise.ManagerApp.DataAccess;

namespace MellaLio.Enterprise.ManagerApp.ViewModel
{
    /// <summary>
    /// One power plan (PowerScheme) of a schedule: when it starts, its timeouts chosen from the
    /// standard durations, its lock and media-sharing behaviours. Choosing what it is based on
    /// applies that scheme's defaults.
    /// </summary>
    public class PowerPlanViewModel : ViewModelBase, IDataErrorInfo
    {
        PowerScheme _scheme;
        ScheduleViewModel _svm;
        ICommand _removeCommand;

        public PowerPlanViewModel(PowerScheme scheme, ScheduleViewModel svm, IRepository repo)
            : base(repo)
        {
            _scheme = scheme;
            _svm = svm;
        }

        public PowerScheme Scheme
        {
            get { return _scheme; }
        }

        public string Name
        {
            get { return _scheme.Name; }
            set
            {
                if (value == _scheme.Name) return;
                _scheme.Name = value;
                OnPropertyChanged("Name");
            }
        }

        public DateTime StartTime
        {
            get { return _scheme.StartTime; }
            set
            {
                if (value == _scheme.StartTime) return;
                _scheme.StartTime = value;
                OnPropertyChanged("StartTime");
            }
        }

        #region Start Days

        bool GetDay(DaysOfWeek day)
        {
            // A day is on when all of its bits are set in StartDays. For example, with
            // Monday|Friday, Monday gives true and Sunday gives false.
            return (_scheme.StartDays & day) == day;
        }

        /// <summary>
        /// Every day is notified, as the error of each depends on all of them.
        /// </summary>
        void SetDay(DaysOfWeek day, bool on)
        {
            // OR sets the day's bit and AND with the complement clears it, leaving the other days
            // as they were. For example, turning Friday off in Monday|Friday leaves Monday.
            _scheme.StartDays = on ? _scheme.StartDays | day : _scheme.StartDays & ~day;
            // The enum's member names are raised as property names. This reaches the day
            // properties only because they are named exactly like the DaysOfWeek members.
            foreach (string name in Enum.GetNames(typeof(DaysOfWeek)))
                OnPropertyChanged(name);
        }

        public bool Sunday
        {
            get { return GetDay(DaysOfWeek.Sunday); }
            set { SetDay(DaysOfWeek.Sunday, value); }
        }

        public bool Monday
        {
            get { return GetDay(DaysOfWeek.Monday); }
            set { SetDay(DaysOfWeek.Monday, value); }
        }

        public bool Tuesday
        {
            get { return GetDay(DaysOfWeek.Tuesday); }
            set { SetDay(DaysOfWeek.Tuesday, value); }
        }

        public bool Wednesday
        {
            get { return GetDay(DaysOfWeek.Wednesday); }
            set { SetDay(DaysOfWeek.Wednesday, value); }
        }

        public bool Thursday
        {
            get { return GetDay(DaysOfWeek.Thursday); }
            set { SetDay(DaysOfWeek.Thursday, value); }
        }

        public bool Friday
        {
            get { return GetDay(DaysOfWeek.Friday); }
            set { SetDay(DaysOfWeek.Friday, value); }
        }

        public bool Saturday
        {
            get { return GetDay(DaysOfWeek.Saturday); }
            set { SetDay(DaysOfWeek.Saturday, value); }
        }

        #endregion // Start Days

        #region Timeouts

        /// <summary>
        /// The durations each timeout is chosen from.
        /// </summary>
        public List<Duration> Durations
        {
            // A fresh list is built on every read.
            get { return Duration.CreateStandardDurationsSet(); }
        }

        public Duration ACDisplay
        {
            // Every timeout getter wraps the raw value in a new Duration. Every setter stores only
            // value.Value and notifies even when the value is unchanged.
            get { return new Duration(_scheme.ACDisplayValue); }
            set
            {
                _scheme.ACDisplayValue = value.Value;
                OnPropertyChanged("ACDisplay");
            }
        }

        public Duration ACDrive
        {
            get { return new Duration(_scheme.ACDriveValue); }
            set
            {
                _scheme.ACDriveValue = value.Value;
                OnPropertyChanged("ACDrive");
            }
        }

        public Duration ACSleep
        {
            get { return new Duration(_scheme.ACSleepValue); }
            set
            {
                _scheme.ACSleepValue = value.Value;
                OnPropertyChanged("ACSleep");
            }
        }

        public Duration ACHibernate
        {
            get { return new Duration(_scheme.ACHibernateValue); }
            set
            {
                _scheme.ACHibernateValue = value.Value;
                OnPropertyChanged("ACHibernate");
            }
        }

        public Duration ACUnattendedSleep
        {
            get { return new Duration(_scheme.ACUnattendedSleepValue); }
            set
            {
                _scheme.ACUnattendedSleepValue = value.Value;
                OnPropertyChanged("ACUnattendedSleep");
            }
        }

        public Duration DCDisplay
        {
            get { return new Duration(_scheme.DCDisplayValue); }
            set
            {
                _scheme.DCDisplayValue = value.Value;
                OnPropertyChanged("DCDisplay");
            }
        }

        public Duration DCDrive
        {
            get { return new Duration(_scheme.DCDriveValue); }
            set
            {
                _scheme.DCDriveValue = value.Value;
                OnPropertyChanged("DCDrive");
            }
        }

        public Duration DCSleep
        {
            get { return new Duration(_scheme.DCSleepValue); }
            set
            {
                _scheme.DCSleepValue = value.Value;
                OnPropertyChanged("DCSleep");
            }
        }

        public Duration DCHibernate
        {
            get { return new Duration(_scheme.DCHibernateValue); }
            set
            {
                _scheme.DCHibernateValue = value.Value;
                OnPropertyChanged("DCHibernate");
            }
        }

        #endregion // Timeouts

        #region Behaviours

        /// <summary>
        /// Lock behaviours and their labels, keyed by ConsoleLockBehavior.
        /// </summary>
        public IDictionary LockBehaviors
        {
            // A new dictionary is built on every read.
            get { return ConsoleLockBehaviors.CreateList(); }
        }

        public ConsoleLockBehavior ACLockConsole
        {
            get { return _scheme.ACLockConsole; }
            set
            {
                _scheme.ACLockConsole = value;
                OnPropertyChanged("ACLockConsole");
            }
        }

        public ConsoleLockBehavior DCLockConsole
        {
            get { return _scheme.DCLockConsole; }
            set
            {
                _scheme.DCLockConsole = value;
                OnPropertyChanged("DCLockConsole");
            }
        }

        /// <summary>
        /// Media-sharing behaviours and their labels, keyed by MediaSharingSleepBehavior.
        /// </summary>
        public IDictionary MediaSharingSleepBehaviors
        {
            get { return MellaLio.Common.MediaSharingSleepBehaviors.CreateList(); }
        }

        public MediaSharingSleepBehavior MediaSharingSleepBehavior
        {
            get { return _scheme.MediaSharingSleepBehavior; }
            set
            {
                _scheme.MediaSharingSleepBehavior = value;
                OnPropertyChanged("MediaSharingSleepBehavior");
            }
        }

        public Array BasedOnSchemes
        {
            // Every BasedOnScheme value, offered as the choices for BasedOn.
            get { return Enum.GetValues(typeof(BasedOnScheme)); }
        }

        /// <summary>
        /// Choosing a scheme to base the plan on applies that scheme's defaults to every timeout
        /// and lock behaviour.
        /// </summary>
        public BasedOnScheme BasedOn
        {
            get { return _scheme.BasedOn; }
            set
            {
                // There is no equality check, so choosing the current value again still reapplies
                // the defaults and replaces any timeouts edited by hand. The empty name then
                // refreshes every binding, since many values change at once.
                SchemeDefaults.ApplyDefaults(value, _scheme);
                OnPropertyChanged(string.Empty);
            }
        }

        #endregion // Behaviours

        public ICommand RemoveCommand
        {
            get
            {
                if (_removeCommand == null)
                    _removeCommand = new RelayCommand(param => _svm.RemovePlan(this));
                return _removeCommand;
            }
        }

        public bool IsValid
        {
            // ScheduleViewModel.IsValid requires this to be true for every plan.
            get { return _scheme.IsValid; }
        }

        #region IDataErrorInfo Members

        public string Error
        {
            get { return _scheme.Error; }
        }

        /// <summary>
        /// A day's error is the scheme's StartDays error.
        /// </summary>
        public string this[string columnName]
        {
            // IsDefined compares names case-sensitively. For example, "Monday" matches a
            // DaysOfWeek name and so asks for scheme["StartDays"], while "Name" passes through
            // unchanged.
            get { return _scheme[Enum.IsDefined(typeof(DaysOfWeek), columnName) ? "StartDays" : columnName]; }
        }

        #endregion // IDataErrorInfo Members
    }
}
