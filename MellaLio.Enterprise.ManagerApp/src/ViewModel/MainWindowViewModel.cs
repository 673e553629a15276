/*
 * Root view model that owns the two sets of panels in the main window. The first set is the fixed
 * navigation lists (all rules, then all schedules). The second is the closable workspaces, such as
 * rule, schedule, client, license and chart editors. The navigation lists are rebuilt whenever the
 * repository connects or reloads its configuration, and the old lists are disposed first.
 * Workspaces are opened through the Edit, Show and New methods and then made current in the
 * collection's default view. Adding a workspace hooks its RequestClose; a close request disposes
 * the workspace and removes it, which unhooks it again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using MellaLio.Common;
using MellaLio.Enterprise.ManagerApp.Behaviors;
using MellaLio.Enterprise.ManagerApp.DataAccess;
using MellaLio.Enterprise.ManagerApp.ManagerService;
using MellaLio.Server;
using MellaLio.Server.Rules;
using System.Windows;

namespace MellaLio.Enterprise.ManagerApp.ViewModel
{


    /// <summary>
    /// Root ViewModel of the application.
    /// 
    /// </summary>
    public class MainWindowViewModel : WorkspaceViewModel 
    {


        #region Private Fields
        /// <summary>
        /// _workspaces must be created only by the Workspaces getter, because that getter also
        /// hooks OnWorkspacesChanged. A collection created anywhere else would not pass its
        /// members' close requests on.
        /// </summary>
        ObservableCollection<WorkspaceViewModel> _workspaces;
        ObservableCollection<WorkspaceViewModel> _navigationSpaces;

        ConfigViewModel _configViewModel;
        ExportConfigurationViewModel _exportConfigurationViewModel;

        bool _connected;
    

        #endregion

        #region Constructors

        /// <summary>
        /// The navigation lists are built here only if the repository is already connected.
        /// Otherwise they wait for a RepositoryChanged from the config view model or a
        /// configuration reload.
        /// </summary>
        public MainWindowViewModel(IRepository repo, IConfirmBehavior confirmBehavior, INotifyBehavior notifyBehavior)
            : base(repo)
        {
            DisplayName = Strings.MainWindowViewModel_DisplayName;
            this.ConfirmBehavior = confirmBehavior;
            this.NotifyBehavior = notifyBehavior;

            _repo = repo;

            this.ConfigViewModel = new ConfigViewModel(Properties.Settings.Default, repo);
            this.ConfigViewModel.RepositoryChanged += new EventHandler(vm_RepositoryChanged);

            this.OptionsViewModel = new OptionsViewModel(Properties.Settings.Default, repo);
            this.ExportConfigurationViewModel = new ExportConfigurationViewModel(repo);

            // Every reload replaces the navigation lists. The old schedule list also receives the
            // reload and detaches itself.
            Repository.ConfigurationReloaded += new EventHandler<EventArgs>(Repository_ConfigurationReloaded);

            Connected = _repo.Connected;
    
            if (_repo.Connected)
                LoadNavigationSpaces();
        }

        void Repository_ConfigurationReloaded(object sender, EventArgs e)
        {
            LoadNavigationSpaces();
        }

    
        /// <summary>
        /// Raised by the config view model. Connected is refreshed first, so bindings on it update
        /// even when the repository is not connected and the lists stay as they are.
        /// </summary>
        void vm_RepositoryChanged(object sender, EventArgs e)
        {
            Connected = _repo.Connected;
        
            if (_repo.Connected)
                LoadNavigationSpaces();

            Debug.WriteLine("Got new config");
            
        }

        /// <summary>
        /// The lists being replaced are disposed, so they stop following the repository's events.
        /// The NavigationSpaces getter creates the collection if needed, so the direct field
        /// accesses after it are never null. The order of the adds sets the order in the panel:
        /// rules first, then schedules.
        /// </summary>
        void LoadNavigationSpaces()
        {
            foreach (WorkspaceViewModel space in NavigationSpaces)
                space.Dispose();
            NavigationSpaces.Clear();
            _navigationSpaces.Add(new AllRulesViewModel(_repo, this));
            _navigationSpaces.Add(new AllSchedulesViewModel(_repo, this));
        }

        #endregion // Constructors

        #region Public Properties
        public ConfigViewModel ConfigViewModel
        {
            get
            {
                return _configViewModel;
            }
            set
            {
                // The equality checks in these setters keep PropertyChanged from firing when the
                // same value is set again.
                if (value == _configViewModel) return;
                _configViewModel = value;
                OnPropertyChanged("ConfigViewModel");
            }
        }

        public OptionsViewModel OptionsViewModel { get; set; }

        public ExportConfigurationViewModel ExportConfigurationViewModel
        {
            get
            {
                return _exportConfigurationViewModel;
            }
            set
            {
                if (value == _exportConfigurationViewModel) return;
                _exportConfigurationViewModel = value;
                OnPropertyChanged("ExportConfigurationViewModel");
            }
        }

        public bool Connected
        {
            get
            {
                return _connected;
            }
            set
            {
                if (value == _connected) return;
                _connected = value;
                OnPropertyChanged("Connected");
            }
        }
    
    
        public INotifyBehavior NotifyBehavior { get; set; }

        public IConfirmBehavior ConfirmBehavior { get; set; }

        #endregion

        #region Commands

        ICommand _gcCommand;
        /// <summary>
        /// Each command is built on first read and then cached, so every binding gets the same
        /// instance. This command only writes a debug line and forces a garbage collection.
        /// </summary>
        public ICommand GCCommand
        {
            get
            {
                if (_gcCommand == null)
                    _gcCommand = new RelayCommand(param =>
                                                      {
                                                          Debug.WriteLine("Collecting Garbage:");
                                                          GC.Collect();
                                                      });
                return _gcCommand;
            }
        }

        ICommand _newScheduleCommand;
        public ICommand NewScheduleCommand
        {
            get
            {
                if (_newScheduleCommand == null)
                    _newScheduleCommand = new RelayCommand(param => CreateNewSchedule());
                return _newScheduleCommand;
            }
        }

        ICommand _refreshCommand;
        public ICommand RefreshCommand
        {
            get
            {
                if (_refreshCommand == null )
                    _refreshCommand = new RelayCommand(param => ReloadConfig());
                return _refreshCommand;
            }
        }

        /// <summary>
        /// The navigation lists are rebuilt only if the repository then raises
        /// ConfigurationReloaded, which Repository_ConfigurationReloaded handles.
        /// </summary>
        public void ReloadConfig()
        {
            Repository.LoadConfiguration();
        }

        ICommand _viewClientsCommand;
        public ICommand ViewClientsCommand
        {
            get
            {
                if (_viewClientsCommand == null)
                    _viewClientsCommand = new RelayCommand(param => ShowAllClients());
                return _viewClientsCommand;
            }
        }

        ICommand _viewLicensesCommand;
        public ICommand ViewLicensesCommand
        {
            get
            {
                if (_viewLicensesCommand == null)
                    _viewLicensesCommand = new RelayCommand(param => ShowAllLicenses());
                return _viewLicensesCommand;
            }
        }

      
        /// <summary>
        /// These are workspaces that are not removable
        /// (eg, the navigation panel on the left)
        /// </summary>
        public ObservableCollection<WorkspaceViewModel> NavigationSpaces
        {
            get
            {
                // This collection is filled only by LoadNavigationSpaces and stays empty until the
                // repository connects or reloads.
                if (_navigationSpaces == null)
                    _navigationSpaces = new ObservableCollection<WorkspaceViewModel>();
                return _navigationSpaces;
            }
        }

        /// <summary>
        /// Returns the collection of available workspaces to display.
        /// A 'workspace' is a ViewModel that can request to be closed.
        /// </summary>
        public ObservableCollection<WorkspaceViewModel> Workspaces
        {
            get
            {
                if (_workspaces == null)
                {
                    _workspaces = new ObservableCollection<WorkspaceViewModel>();
                    _workspaces.CollectionChanged += OnWorkspacesChanged;
                }
                return _workspaces;
            }
        }

        /// <summary>
        /// Hooks RequestClose on each added workspace and unhooks it on each removed one. A Replace
        /// supplies both NewItems and OldItems, so both branches run for it.
        /// </summary>
        void OnWorkspacesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null && e.NewItems.Count != 0)
            {
                foreach (object item in e.NewItems)
                {
                    var workspace = (WorkspaceViewModel)item;
                    workspace.RequestClose += OnWorkspaceRequestClose;
                }
            }
            if (e.OldItems != null && e.OldItems.Count != 0)
            {
                foreach (object item in e.OldItems)
                {
                    var workspace = (WorkspaceViewModel)item;
                    workspace.RequestClose -= OnWorkspaceRequestClose;
                }
            }
        }

        /// <summary>
        /// The workspace is disposed before it is removed. The removal then fires
        /// OnWorkspacesChanged, which unhooks this handler from the closed workspace.
        /// </summary>
        void OnWorkspaceRequestClose(object sender, EventArgs e)
        {
            var workspace = sender as WorkspaceViewModel;
            workspace.Dispose();
            Workspaces.Remove(workspace);
        }

    
        #endregion

        #region Public Members
        /// <summary>
        /// BeginEdit and SetActiveWorkspace run on every call, including for a rule whose workspace
        /// was already open. EditSchedule follows the same steps for schedules.
        /// </summary>
        public void EditRule(AbstractRuleViewModel ruleViewModel)
        {
            // add if not already there
            if (!Workspaces.Contains(ruleViewModel))
                Workspaces.Add(ruleViewModel);

            ruleViewModel.BeginEdit();
            SetActiveWorkspace(ruleViewModel);
        }

        public void EditSchedule(ScheduleViewModel scheduleViewModel)
        {
            // add if not already there
            if (!Workspaces.Contains(scheduleViewModel))
                Workspaces.Add(scheduleViewModel);

            scheduleViewModel.BeginEdit();
            SetActiveWorkspace(scheduleViewModel);
        }

        /// <summary>
        /// Both prompt methods pass straight to the behaviors injected in the constructor; the
        /// public properties can replace those behaviors.
        /// </summary>
        public bool RequestConfirmation(string confirmText, string caption, string okText, string cancelText)
        {
            return ConfirmBehavior.ConfirmRequest(confirmText, caption, okText, cancelText);
        }

        public void RequestNotification(string notifyText, string caption, string okText)
        {
            NotifyBehavior.NotifyRequest(notifyText, caption, okText);
        }
    
        #endregion
    

        #region Private Helpers

        ICommand _newUserGroupRuleCommand;
        /// <summary>
        /// Each new-rule command starts from a fresh instance of its rule type, with an empty
        /// string passed to NewInstance, and opens it as a new workspace.
        /// </summary>
        public ICommand NewUserGroupRuleCommand
        {
            get
            {
                if (_newUserGroupRuleCommand == null)
                    _newUserGroupRuleCommand = new RelayCommand(param => AddNewRule(new UserGroupRule().NewInstance(string.Empty)));
                return _newUserGroupRuleCommand;
            }
        }

        ICommand _newComputerGroupRuleCommand;
        public ICommand NewComputerGroupRuleCommand
        {
            get
            {
                if (_newComputerGroupRuleCommand == null)
                    _newComputerGroupRuleCommand = new RelayCommand(param => AddNewRule(new ComputerGroupRule().NewInstance(string.Empty)));
                return _newComputerGroupRuleCommand;
            }
        }

        ICommand _newSpecificComputersRuleCommand;
        public ICommand NewSpecificComputersRuleCommand
        {
            get
            {
                if (_newSpecificComputersRuleCommand == null)
                    _newSpecificComputersRuleCommand = new RelayCommand(param => AddNewRule(new SpecificComputersRule().NewInstance(string.Empty)));
                return _newSpecificComputersRuleCommand;
            }
        }




        /// <summary>
        /// The factory picks the view model type for the rule. GetAllRulesVM passes whichever
        /// AllRulesViewModel is open among the workspaces, or null if none is.
        /// </summary>
        void AddNewRule(IRule rule)
        {
            AbstractRuleViewModel viewModel = RuleViewFactory.InstantiateViewModel(rule, _repo, this, GetAllRulesVM());
            Workspaces.Add(viewModel);
            SetActiveWorkspace(viewModel);
        }

        /// <summary>
        /// Each call opens a new, separate schedule workspace, built from a new PowerSchedule with
        /// the default name from Strings.
        /// </summary>
        public void CreateNewSchedule()
        {
            PowerSchedule newSchedule = PowerSchedule.NewInstance(Strings.MainWindowViewModel_NewPowerScheduleName);
            ScheduleViewModel viewModel = new ScheduleViewModel(newSchedule, this, _repo);

            Workspaces.Add(viewModel);
            SetActiveWorkspace(viewModel);
        }

        AllRulesViewModel GetAllRulesVM()
        {
            return Workspaces.FirstOrDefault(vm => vm is AllRulesViewModel) as AllRulesViewModel;
        }




        /// <summary>
        /// This method keeps a single client list: an open one is brought to the front instead of a
        /// second one being created. ShowAllLicenses works the same way for licenses.
        /// </summary>
        void ShowAllClients()
        {
            AllClientsViewModel workspace = Workspaces.FirstOrDefault(vm => vm is AllClientsViewModel) as AllClientsViewModel;

            if (workspace == null)
            {
                workspace = new AllClientsViewModel(_repo, this);
                Workspaces.Add(workspace);
            }
            SetActiveWorkspace(workspace);
        }


        /// <summary>
        /// Unlike the client list, every call opens another chart workspace for the given clients.
        /// </summary>
        public void ShowClientChart(List<Client> clients )
        {
            WeekPowerChartViewModel workspace = new WeekPowerChartViewModel(_repo,clients);
            Workspaces.Add(workspace);
            SetActiveWorkspace(workspace);
            
        }

        void ShowAllLicenses()
        {
            AllLicensesViewModel workspace = Workspaces.FirstOrDefault(vm => vm is AllLicensesViewModel) as AllLicensesViewModel;

            if (workspace == null)
            {
                workspace = new AllLicensesViewModel(_repo);
                Workspaces.Add(workspace);
            }
            SetActiveWorkspace(workspace);
        }


    
        /// <summary>
        /// Makes the workspace the current item of the default view for Workspaces, so controls
        /// synchronised with that view follow it. The assert holds because every caller has already
        /// put the workspace into Workspaces.
        /// </summary>
        void SetActiveWorkspace(WorkspaceViewModel workspace)
        {
            Debug.Assert(Workspaces.Contains(workspace));

            ICollectionView collectionView = CollectionViewSource.GetDefaultView(Workspaces);
            if (collectionView != null)
                collectionView.MoveCurrentTo(workspace);
        }

        #endregion
    }

}
