/*
 * Holds the server name typed by the user. Connect asks the repository to load that server's
 * configuration. On success the name is stored as LastServer and the settings are saved. On
 * failure the settings stay unchanged and ErrorText names the server and the cause. Listeners
 * learn the outcome through RepositoryChanged.
 */
using System;
using System.Windows.Input;
using MellaLio.Enterprise.ManagerApp.DataAccess;
using MellaLio.Enterprise.ManagerApp.Properties;

namespace MellaLio.Enterprise.ManagerApp.ViewModel
{
    /// <summary>
    /// Connects the repository to a server. The server last connected to is offered first and
    /// kept in the user's settings after each successful connection.
    /// </summary>
    public class ConfigViewModel : ViewModelBase
    {
        Settings _appSettings;
        string _serverName;
        string _errorText;
        ICommand _connectCommand;

        internal ConfigViewModel(Settings appSettings, IRepository repo)
            : base(repo)
        {
            _appSettings = appSettings;
            // The name is prefilled from the settings, so ConnectCommand is enabled at once when a
            // non-empty server name was saved before.
            _serverName = appSettings.LastServer;
        }

        /// <summary>
        /// Raised after every connection attempt, successful or not; the repository's Connected
        /// tells which.
        /// </summary>
        public event EventHandler RepositoryChanged;

        public string ServerName
        {
            get { return _serverName; }
            set
            {
                if (value == _serverName) return;
                _serverName = value;
                OnPropertyChanged("ServerName");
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

        public ICommand ConnectCommand
        {
            get
            {
                if (_connectCommand == null)
                    _connectCommand = new RelayCommand(param => Connect(), param => !string.IsNullOrEmpty(ServerName));
                return _connectCommand;
            }
        }

        public void Connect()
        {
            try
            {
                // If LoadConfiguration throws, the settings lines are skipped, so a server name
                // that failed is never saved.
                _repo.LoadConfiguration(ServerName);
                _appSettings.LastServer = ServerName;
                _appSettings.Save();
                ErrorText = null;
            }
            catch (Exception e)
            {
                ErrorText = string.Format(Strings.ConfigViewModel_ConnectError, ServerName, e.Message);
            }

            // The event sits outside the try, so it fires after both outcomes. It is null when
            // nobody has subscribed.
            if (RepositoryChanged != null)
                RepositoryChanged(this, EventArgs.Empty);
        }
    }
}
