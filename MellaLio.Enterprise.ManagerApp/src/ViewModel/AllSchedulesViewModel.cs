/*
 * Keeps a list of schedule view models in step with the repository. The list is built from the
 * repository's schedules when the object is created, and entries are then added or removed as the
 * repository reports schedules added or deleted. On a configuration reload, the object detaches
 * from all three repository events, empties the list and asks to be closed. The main window view
 * model then builds a fresh instance in its place.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MellaLio.Enterprise.ManagerApp.DataAccess;
using MellaLio.Common;

namespace MellaLio.Enterprise.ManagerApp.ViewModel
{
    public class AllSchedulesViewModel : WorkspaceViewModel
    {
        MainWindowViewModel _mwvm;

        public AllSchedulesViewModel(IRepository repo, MainWindowViewModel mwvm) : base(repo)
        {
            _mwvm = mwvm;
            _repo.ScheduleAdded += OnScheduleAdded;
            _repo.ScheduleDeleted += OnScheduleDeleted;
            _repo.ConfigurationReloaded += _repo_ConfigurationReloaded;
            CreateAllSchedules();
        }

        void _repo_ConfigurationReloaded(object sender, EventArgs e)
        {
            _repo.ScheduleAdded -= OnScheduleAdded;
            _repo.ScheduleDeleted -= OnScheduleDeleted ;
            _repo.ConfigurationReloaded -= _repo_ConfigurationReloaded;

            AllSchedules.Clear();
            OnRequestClose();
        }


        /// <summary>
        /// Schedules are matched by Id rather than by comparing objects. The break leaves the loop
        /// right after Remove, before the enumerator can move on over the changed collection.
        /// </summary>
        void OnScheduleDeleted(object sender, ScheduleDeletedEventArgs e)
        {
            foreach (var sched in AllSchedules)
            {
                if (sched.Id == e.Schedule.Id)
                {
                    AllSchedules.Remove(sched);
                    break;
                }
            }
        }

        void OnScheduleAdded(object sender, ScheduleAddedEventArgs e)
        {
            var vm = new ScheduleViewModel(e.Schedule, _mwvm, _repo);
            AllSchedules.Add(vm);
        }

        /// <summary>
        /// Each schedule gets its own view model, and all of them share the main window view model
        /// and the repository. The ObservableCollection lets bound lists follow later adds and
        /// removes.
        /// </summary>
        void CreateAllSchedules()
        {
            var schedules = (from sched in _repo.GetSchedules()
                             select new ScheduleViewModel(sched, _mwvm, _repo)
                            ).ToList();

            AllSchedules = new ObservableCollection<ScheduleViewModel>(schedules);
        }

        public override string DisplayName
        {
            get
            {
                return Strings.AllSchedulesViewModel_DisplayName;
            }
        }

        public ObservableCollection<ScheduleViewModel> AllSchedules { get; set; }

        #region Dispose
        /// <summary>
        /// Unhooks the repository's events so the repository stops updating this instance's list.
        /// </summary>
        protected override void OnDispose()
        {
            _repo.ScheduleAdded -= OnScheduleAdded;
            _repo.ScheduleDeleted -= OnScheduleDeleted;
            _repo.ConfigurationReloaded -= _repo_ConfigurationReloaded;
            AllSchedules.Clear();
            base.OnDispose();
        }

        #endregion Dispose



    }
}
