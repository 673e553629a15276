/*
 * Keeps an observable list of ClientViewModel objects. The list is built once from the repository,
 * then kept in step by the repository's ClientStatusChanged and ClientDeleted events, which the
 * constructor subscribes to and OnDispose releases. Each command works out its targets through
 * Chosen every time it is called, for both CanExecute and Execute. The targets go to the
 * repository for status changes, deletion and waking, or to the main window for charts. Clients
 * leave the list only through the delete event, never directly in Delete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using MellaLio.Enterprise.ManagerApp.DataAccess;

namespace MellaLio.Enterprise.ManagerApp.ViewModel
{
    /// <summary>
    /// Every client known to the server. Each command works on the clients passed as its
    /// parameter (a list of ClientViewModel, e.g. a list box's selected items), or else on the
    /// selected client; the list follows the repository's status changes and deletions.
    /// </summary>
    public class AllClientsViewModel : WorkspaceViewModel
    {
        MainWindowViewModel _mwvm;
        ClientViewModel _selectedClient;

        ICommand _activateCommand;
        ICommand _deactivateCommand;
        ICommand _deleteCommand;
        ICommand _wakeCommand;
        ICommand _chartCommand;

        public AllClientsViewModel(IRepository repo, MainWindowViewModel mwvm)
            : base(repo)
        {
            DisplayName = Strings.AllClientsViewModel_DisplayName;
            _mwvm = mwvm;
            // This is a snapshot. Afterwards, only status changes and deletions are followed
            // through events.
            AllClients = new ObservableCollection<ClientViewModel>(
                _repo.GetAllClients().Select(c => new ClientViewModel(_repo, c, _mwvm)));
            _repo.ClientStatusChanged += OnClientStatusChanged;
            _repo.ClientDeleted += OnClientDeleted;
        }

        public ObservableCollection<ClientViewModel> AllClients { get; private set; }

        public ClientViewModel SelectedClient
        {
            get { return _selectedClient; }
            set
            {
                if (value == _selectedClient) return;
                _selectedClient = value;
                OnPropertyChanged("SelectedClient");
            }
        }

        /// <summary>
        /// A parameter that is an IList is always used, even when it is empty; in that case the
        /// result is empty and the commands are disabled. OfType drops any items that are not
        /// ClientViewModel. Any other parameter, including null, falls back to the selected client,
        /// which gives a list of zero or one.
        /// </summary>
        List<ClientViewModel> Chosen(object param)
        {
            if (param is IList)
                return ((IList)param).OfType<ClientViewModel>().ToList();
            List<ClientViewModel> chosen = new List<ClientViewModel>();
            if (SelectedClient != null)
                chosen.Add(SelectedClient);
            return chosen;
        }

        #region Commands

        public ICommand ActivateCommand
        {
            get
            {
                if (_activateCommand == null)
                    _activateCommand = new RelayCommand(param => ChangeStatus(Chosen(param), Server.Repository.ClientStatus.Active), param => Chosen(param).Count > 0);
                return _activateCommand;
            }
        }

        public ICommand DeactivateCommand
        {
            get
            {
                if (_deactivateCommand == null)
                    _deactivateCommand = new RelayCommand(param => ChangeStatus(Chosen(param), Server.Repository.ClientStatus.Deactivated), param => Chosen(param).Count > 0);
                return _deactivateCommand;
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                    _deleteCommand = new RelayCommand(param => Delete(Chosen(param)), param => Chosen(param).Count > 0);
                return _deleteCommand;
            }
        }

        public ICommand WakeCommand
        {
            get
            {
                if (_wakeCommand == null)
                    _wakeCommand = new RelayCommand(param => _repo.WakeClients(Chosen(param).Select(c => c.Id).ToList()), param => Chosen(param).Count > 0);
                return _wakeCommand;
            }
        }

        public ICommand ChartCommand
        {
            get
            {
                if (_chartCommand == null)
                    _chartCommand = new RelayCommand(param => _mwvm.ShowClientChart(Chosen(param).Select(c => c.Client).ToList()), param => Chosen(param).Count > 0);
                return _chartCommand;
            }
        }

        #endregion // Commands

        /// <summary>
        /// Each client is changed through its own repository call. The list entry updates later,
        /// when the repository raises ClientStatusChanged.
        /// </summary>
        void ChangeStatus(List<ClientViewModel> clients, int status)
        {
            foreach (ClientViewModel client in clients)
                _repo.ChangeClientStatus(client.Client, status);
        }

        /// <summary>
        /// Asks once for all the clients, then deletes them one by one.
        /// </summary>
        void Delete(List<ClientViewModel> clients)
        {
            // The confirmation shows only the count; for example, three chosen clients format the
            // message with 3.
            if (!_mwvm.RequestConfirmation(string.Format(Strings.AllClientsViewModel_DeleteConfirmText, clients.Count),
                Strings.AllClientsViewModel_DeleteConfirmCaption, Strings.DeleteText, Strings.CancelText))
                return;

            // An exception part-way through stops the loop, and clients deleted before it stay
            // deleted.
            foreach (ClientViewModel client in clients)
                _repo.DeleteClient(client.Client);
        }

        void OnClientStatusChanged(object sender, ClientStatusChangedEventArgs e)
        {
            // Finds the entry holding a client equal by == to the event's client. Events for
            // clients that are not in the list are ignored.
            ClientViewModel vm = AllClients.FirstOrDefault(c => c.Client == e.Client);
            if (vm != null)
                vm.SetClientStatus(e.Status);
        }

        void OnClientDeleted(object sender, ClientDeletedEventArgs e)
        {
            ClientViewModel vm = AllClients.FirstOrDefault(c => c.Client == e.Client);
            // For an unknown client, vm is null. If nothing is selected either, null equals null
            // and the setter returns early. Remove(null) then changes nothing.
            if (vm == SelectedClient)
                SelectedClient = null;
            AllClients.Remove(vm);
        }

        protected override void OnDispose()
        {
            // Unsubscribing stops the repository's events from keeping this view model referenced.
            _repo.ClientStatusChanged -= OnClientStatusChanged;
            _repo.ClientDeleted -= OnClientDeleted;
            base.OnDispose();
        }
    }
}
