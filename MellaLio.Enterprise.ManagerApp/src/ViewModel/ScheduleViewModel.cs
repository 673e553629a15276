/*
 * Wraps a PowerSchedule, a collection of PowerScheme objects, and mirrors its schemes as
 * PowerPlanViewModel objects in PowerPlans. Adding and removing a plan changes the schedule and
 * the list in the same step. Save and the closing rollback rebuild the whole list from the
 * schedule. Validity combines the schedule's own check with every plan's check, and it gates
 * SaveCommand. Prompts and error messages go through the MainWindowViewModel.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using MellaLio.Common;
using MellaLio.Enterprise.ManagerApp.DataAccess;

namespace MellaLio.Enterprise.ManagerApp.ViewModel
{
    /// <summary>
    /// Edits one schedule in place: its name, update interval and power plans. Save adds the
    /// schedule when the repository does not hold it yet and edits it otherwise; delete asks
    /// first. Changes made after BeginEdit and not saved are undone when the workspace is closed.
    /// </summary>
    public class ScheduleViewModel : WorkspaceViewModel, IDataErrorInfo
    {
        PowerSchedule _schedule;
        PowerSchedule _savedSchedule;
        MainWindowViewModel _mwvm;
        ObservableCollection<PowerPlanViewModel> _powerPlans;
        /// <summary>
        /// Created once for each view model and shared by every read of UpdateIntervals.
        /// </summary>
        UpdateIntervalChoicesViewModel _updateIntervals = new UpdateIntervalChoicesViewModel();

        ICommand _saveCommand;
        ICommand _deleteCommand;
        ICommand _editCommand;
        ICommand _addPlanCommand;

        public ScheduleViewModel(PowerSchedule schedule, MainWindowViewModel mwvm, IRepository repo)
            : base(repo)
        {
            _schedule = schedule;
            _mwvm = mwvm;
            CreatePowerPlans();
        }

        /// <summary>
        /// Saving copies the server's answer into the schedule, which replaces its schemes, so
        /// the plans are made anew from them.
        /// </summary>
        void CreatePowerPlans()
        {
            PowerPlans = new ObservableCollection<PowerPlanViewModel>(
                _schedule.Select(scheme => new PowerPlanViewModel(scheme, this, _repo)));
        }

        #region Schedule Properties

        public PowerSchedule Schedule
        {
            get { return _schedule; }
        }

        public Guid Id
        {
            get { return _schedule.Id; }
        }

        public override string DisplayName
        {
            get { return _schedule.Name; }
        }

        public string Name
        {
            get { return _schedule.Name; }
            set
            {
                if (value == _schedule.Name) return;
                _schedule.Name = value;
                OnPropertyChanged("Name");
                OnPropertyChanged("DisplayName");
            }
        }

        public UpdateIntervalChoicesViewModel UpdateIntervals
        {
            get { return _updateIntervals; }
        }

        public UpdateInterval UpdateInterval
        {
            // Each read wraps the stored TimeSpan in a new UpdateInterval. The setter stores only
            // its TimeSpan and always notifies.
            get { return new UpdateInterval(_schedule.UpdateInterval); }
            set
            {
                _schedule.UpdateInterval = value.TimeSpan;
                OnPropertyChanged("UpdateInterval");
            }
        }

        public ObservableCollection<PowerPlanViewModel> PowerPlans
        {
            get { return _powerPlans; }
            // Replacing the collection raises a notice so that bound lists switch to the new
            // instance.
            private set
            {
                _powerPlans = value;
                OnPropertyChanged("PowerPlans");
            }
        }

        public string ModificationInfo
        {
            get
            {
                // When no user is recorded, the view gets null instead of a formatted modification
                // line.
                if (_schedule.User == null) return null;
                return string.Format(Strings.ModificationInfoFormat, _schedule.User, _schedule.ChangeDate);
            }
        }

        /// <summary>
        /// Only saved schedules can be deleted.
        /// </summary>
        public bool CanDelete
        {
            get { return _repo.ContainsSchedule(_schedule); }
        }

        public bool IsValid
        {
            // All is true on an empty list, so a schedule with no plans depends only on its own
            // check.
            get { return _schedule.IsValid && PowerPlans.All(plan => plan.IsValid); }
        }

        #endregion // Schedule Properties

        #region Commands

        public ICommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                    _saveCommand = new RelayCommand(param => Save(), param => IsValid);
                return _saveCommand;
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                    _deleteCommand = new RelayCommand(param => Delete(), param => CanDelete);
                return _deleteCommand;
            }
        }

        public ICommand EditCommand
        {
            get
            {
                if (_editCommand == null)
                    _editCommand = new RelayCommand(param => _mwvm.EditSchedule(this));
                return _editCommand;
            }
        }

        public ICommand AddPlanCommand
        {
            get
            {
                if (_addPlanCommand == null)
                    _addPlanCommand = new RelayCommand(param => AddPlan());
                return _addPlanCommand;
            }
        }

        #endregion // Commands

        #region Editing

        /// <summary>
        /// A new plan starts from the balanced defaults.
        /// </summary>
        public void AddPlan()
        {
            // The scheme goes into the schedule and a plan goes into the list together, so the two
            // stay aligned.
            PowerScheme scheme = PowerScheme.NewInstance(Strings.ScheduleViewModel_NewPlanName);
            SchemeDefaults.ApplyBalancedDefaults(scheme);
            _schedule.Add(scheme);
            PowerPlans.Add(new PowerPlanViewModel(scheme, this, _repo));
        }

        public void RemovePlan(PowerPlanViewModel plan)
        {
            // The scheme is removed from the schedule and the plan from the list, keeping both in
            // step.
            _schedule.Remove(plan.Scheme);
            PowerPlans.Remove(plan);
        }

        /// <summary>
        /// Keeps a copy of the schedule as it is now, so that closing without saving restores it.
        /// </summary>
        public void BeginEdit()
        {
            // Only the first call takes a copy, keeping the state from before any edit.
            if (_savedSchedule == null)
                _savedSchedule = _schedule.Copy();
        }

        public void Save()
        {
            try
            {
                if (_repo.ContainsSchedule(_schedule))
                    _repo.EditSchedule(_schedule);
                else
                    _repo.AddSchedule(_schedule);
                // The copy is cleared only after the repository call returns. A failed save keeps
                // it, so closing still restores the schedule.
                _savedSchedule = null;
            }
            catch (Exception e)
            {
                _mwvm.RequestNotification(e.Message, Strings.ScheduleViewModel_SaveErrorCaption, Strings.OkText);
            }
            // This runs after both success and failure. Plan view models held from before no
            // longer belong to the list.
            CreatePowerPlans();
            OnPropertyChanged(string.Empty);
        }

        public void Delete()
        {
            if (!_mwvm.RequestConfirmation(string.Format(Strings.ScheduleViewModel_DeleteConfirmText, _schedule.Name),
                Strings.ScheduleViewModel_DeleteConfirmCaption, Strings.DeleteText, Strings.CancelText))
                return;

            // If DeleteSchedule throws, the copy is kept and the workspace stays open.
            _repo.DeleteSchedule(_schedule);
            _savedSchedule = null;
            OnRequestClose();
        }

        /// <summary>
        /// Called when the workspace closes: unsaved changes are undone.
        /// </summary>
        protected override void OnDispose()
        {
            if (_savedSchedule != null)
            {
                // The saved values are restored into the same schedule object, so its holders see
                // them. The plans are rebuilt to match.
                _savedSchedule.CopyInto(_schedule);
                _savedSchedule = null;
                CreatePowerPlans();
                OnPropertyChanged(string.Empty);
            }
            base.OnDispose();
        }

        #endregion // Editing

        #region IDataErrorInfo Members

        public string Error
        {
            // No schedule-wide error is reported; errors come only per field through the indexer.
            get { return null; }
        }

        public string this[string columnName]
        {
            // Only the schedule's own fields are checked here. Each PowerPlanViewModel reports the
            // errors of its own plan.
            get { return _schedule[columnName]; }
        }

        #endregion // IDataErrorInfo Members
    }
}
