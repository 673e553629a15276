/*
 * Builds the licence list once from the repository, then keeps it in step through the LicenseAdded
 * and LicenseDeleted events. These are subscribed in the constructor and released in OnDispose.
 * Adding and removing never touch the list directly: the key goes to the repository, and the entry
 * appears or disappears only when the repository raises the matching event.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using MellaLio.Enterprise.ManagerApp.DataAccess;

namespace MellaLio.Enterprise.ManagerApp.ViewModel
{
    /// <summary>
    /// The server's licence keys. A new key is added from NewLicenseKey; a key the server refuses
    /// leaves its reason in ErrorText. The list follows the repository's adds and deletes.
    /// </summary>
    public class AllLicensesViewModel : WorkspaceViewModel
    {
        LicenseViewModel _selectedLicense;
        string _newLicenseKey;
        string _errorText;

        ICommand _addLicenseCommand;
        ICommand _removeLicenseCommand;

        public AllLicensesViewModel(IRepository repo)
            : base(repo)
        {
            DisplayName = Strings.AllLicensesViewModel_DisplayName;
            Licenses = new ObservableCollection<LicenseViewModel>(
                _repo.GetLicenses().Select(key => new LicenseViewModel(_repo, key)));
            _repo.LicenseAdded += OnLicenseAdded;
            _repo.LicenseDeleted += OnLicenseDeleted;
        }

        public ObservableCollection<LicenseViewModel> Licenses { get; private set; }

        public LicenseViewModel SelectedLicense
        {
            get { return _selectedLicense; }
            set
            {
                if (value == _selectedLicense) return;
                _selectedLicense = value;
                OnPropertyChanged("SelectedLicense");
            }
        }

        public string NewLicenseKey
        {
            get { return _newLicenseKey; }
            set
            {
                if (value == _newLicenseKey) return;
                _newLicenseKey = value;
                OnPropertyChanged("NewLicenseKey");
            }
        }

        public string ErrorText
        {
            get { return _errorText; }
            set
            {
                if (value == _errorText) return;
                _errorText = value;
                OnPropertyChanged("ErrorText");
            }
        }

        public ICommand AddLicenseCommand
        {
            get
            {
                if (_addLicenseCommand == null)
                    _addLicenseCommand = new RelayCommand(param => AddLicense(), param => !string.IsNullOrEmpty(NewLicenseKey));
                return _addLicenseCommand;
            }
        }

        public ICommand RemoveLicenseCommand
        {
            get
            {
                if (_removeLicenseCommand == null)
                    _removeLicenseCommand = new RelayCommand(param => _repo.DeleteLicense(SelectedLicense.Key), param => SelectedLicense != null);
                return _removeLicenseCommand;
            }
        }

        public void AddLicense()
        {
            try
            {
                // If AddLicense throws, the two lines that clear the input are skipped. The typed
                // key stays so it can be corrected, and the exception message becomes ErrorText.
                _repo.AddLicense(NewLicenseKey);
                NewLicenseKey = null;
                ErrorText = null;
            }
            catch (Exception e)
            {
                ErrorText = e.Message;
            }
        }

        void OnLicenseAdded(object sender, LicenseAddedEventArgs e)
        {
            // Every event adds an entry; duplicate keys are not checked here.
            Licenses.Add(new LicenseViewModel(_repo, e.LicenseKey));
        }

        void OnLicenseDeleted(object sender, LicenseDeletedEventArgs e)
        {
            // An unknown key gives null. Remove(null) then changes nothing, and a null selection
            // is just set to null again.
            LicenseViewModel vm = Licenses.FirstOrDefault(l => l.Key == e.LicenseKey);
            if (vm == SelectedLicense)
                SelectedLicense = null;
            Licenses.Remove(vm);
        }

        protected override void OnDispose()
        {
            _repo.LicenseAdded -= OnLicenseAdded;
            _repo.LicenseDeleted -= OnLicenseDeleted;
            base.OnDispose();
        }
    }
}
