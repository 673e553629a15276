/*
 * Presents one Client to the views. Informational getters read straight from the model, editable
 * properties write through to it and raise PropertyChanged, and client accesses are fetched lazily
 * from the repository. Choosing an access looks up its schedule id among the repository's cached
 * schedules to show a schedule name, and the numeric status is turned into a localized label and
 * description from a fixed table.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using MellaLio.Enterprise.ManagerApp.ManagerService;
using MellaLio.Enterprise.ManagerApp.DataAccess;
using MellaLio.Server;
using MellaLio.Server.AD;
using MellaLio.Server.Rules;
using MellaLio.Server.PowerSchemes;
using MellaLio.Enterprise.ManagerApp.View;
using System.ServiceModel;
using System.ComponentModel;
using MellaLio.Common;

namespace MellaLio.Enterprise.ManagerApp.ViewModel
{
    public class ClientViewModel : ViewModelBase
    {
        private MainWindowViewModel _mwvm;
        private Client _client;
        private ObservableCollection<ClientAccess> _accesses;
        private ClientAccess _selectedClientAccess;
        private string _selectedPowerSchedule;

        public ClientViewModel(IRepository repo, Client c, MainWindowViewModel mwvm)
            : base(repo)
        {
            _client = c;
            _mwvm = mwvm;
        }

        public Client Client
        {
            get { return _client; }
        }

        /// <summary>
        /// Changes the model, then raises a change for Status, which reads _clientStatuses again
        /// with the new code; nothing is sent to the server here.
        /// </summary>
        public void SetClientStatus(int status)
        {
            _client.Status = status;
            OnPropertyChanged("Status");
        }

        #region Infomational Properties

        public string UsersLabel
        {
            get { return Strings.ClientViewModel_UsersLabel; }
        }

        public string Users
        {
            get { return _client.Users; }
        }

        public string MacAddressesLabel
        {
            get { return Strings.ClientViewModel_MacAddressesLabel; }
        }

        public string MacAddresses
        {
            get { return _client.MacAddresses; }
        }

        /// <summary>
        /// Accesses that any user has to this client
        /// </summary>
        public ObservableCollection<ClientAccess> Accesses
        {
            get
            {
                // Loaded on first read only; later server-side changes are not seen unless a new
                // collection is assigned through the setter.
                if (_accesses == null)
                {
                    ClientAccess[] accesses = Repository.GetClientAccesses(_client);
                    _accesses = new ObservableCollection<ClientAccess>(accesses);
                }

                return _accesses;
            }
            set
            {
                if (value == _accesses)
                    return;
                _accesses = value;
                OnPropertyChanged("Accesses");
            }
        }

        public ClientAccess SelectedClientAccess
        {
            get { return _selectedClientAccess; }
            set
            {
                if (value == _selectedClientAccess)
                    return;

                _selectedClientAccess = value;

                // Clearing the selection with null leaves SelectedPowerSchedule showing the
                // previous name.
                if (value != null)
                {
                    PowerScheduleCollection schedules = Repository.GetSchedules();
                    // The access stores its schedule as a string, so each schedule's Id is
                    // compared in its ToString form, and the first match wins.
                    PowerSchedule sched = schedules.FirstOrDefault(s => s.Id.ToString() == value.Schedule);
                    if (sched == null)
                        SelectedPowerSchedule = "Invalid or non-existant schedule";
                    else
                        SelectedPowerSchedule = sched.Name;
                }

                // Raised after SelectedPowerSchedule has been updated, so listeners see the
                // matching schedule name.
                OnPropertyChanged("SelectedClientAccess");
            }
        }

        public string SelectedPowerSchedule
        {
            get { return _selectedPowerSchedule; }
            set
            {
                if (value == _selectedPowerSchedule)
                    return;
                _selectedPowerSchedule = value;
                OnPropertyChanged("SelectedPowerSchedule");
            }
        }

        /// <summary>
        /// Get the status of this client
        /// </summary>
        public StatusDescription Status
        {
            // The status code indexes the table directly: 0 active, 1 unlicensed, 2 deactivated;
            // any other value throws IndexOutOfRangeException.
            get { return _clientStatuses[_client.Status]; }
        }


        #endregion // Informational Properties

        #region Editable Properties

        public string Id
        {
            get { return _client.Id; }
            // None of these editable setters calls the repository; they change only the local
            // Client and notify bindings.
            set
            {
                if (value == _client.Id)
                    return;
                _client.Id = value;
                OnPropertyChanged("Id");
            }
        }

        public string Name
        {
            get { return _client.Name; }
            set
            {
                if (value == _client.Name)
                    return;
                _client.Name = value;
                OnPropertyChanged("Name");
            }
        }


        public string Account
        {
            get { return _client.Account; }
            set
            {
                if (value == _client.Account)
                    return;
                _client.Account = value;
                OnPropertyChanged("Account");
            }
        }

        public DateTime LastConnect
        {
            get { return _client.LastConnect; }
            set
            {
                if (value == _client.LastConnect)
                    return;
                _client.LastConnect = value;
                OnPropertyChanged("LastConnect");
            }
        }

        public string LastPowerPlan
        {
            get { return _client.LastPowerPlan; }
            set
            {
                if (value == _client.LastPowerPlan)
                    return;
                _client.LastPowerPlan = value;
                OnPropertyChanged("LastPowerPlan");
            }
        }

        #endregion // Editable Properties
        #region Commands and dialog text

        public string ActivateText { get; private set; }

        public string DeleteText
        {
            get { return Strings.ClientViewModel_DeleteButtonLabel; }
        }

        public string ChartText
        {
            get { return Strings.ClientViewModel_ChartText; }
        }

        #endregion // Commands

        public class StatusDescription
        {
            public string Status { get; set; }
            public string Description { get; set; }

            /// <summary>
            /// Equality and hashing use only Status, so two descriptions with the same label but
            /// different text are equal.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj != null && obj is StatusDescription)
                    return Status.Equals(((StatusDescription)obj).Status);
                return false;
            }

            public override int GetHashCode()
            {
                return Status.GetHashCode();
            }
        }

        /// <summary>
        /// Order matters here, because each entry's position is the status code that the Status
        /// property reads.
        /// </summary>
        private StatusDescription[] _clientStatuses = new StatusDescription[]{
            new StatusDescription(){Status = Strings.ClientStatus_Active, Description = Strings.ClientStatus_ActiveDescription},
            new StatusDescription(){Status = Strings.ClientStatus_Unlicensed, Description = Strings.ClientStatus_UnlicensedDescription},
            new StatusDescription(){Status = Strings.ClientStatus_Deactivated, Description = Strings.ClientStatus_DeactivatedDescription},
        };
    }

}
