using System;
using System.Windows.Input;
using MellaLio.Enterprise.ManagerApp.DataAccess;

namespace MellaLio.Enterprise.ManagerApp.ViewModel
{
    /// <summary>
    /// A view model that can ask to be closed, e.g. a tab of the main window.
    /// </summary>
    public abstract class WorkspaceViewModel : ViewModelBase
    {
        ICommand _closeCommand;

        protected WorkspaceViewModel(IRepository repo)
            : base(repo)
        {
        }

        /// <summary>
        /// Asks whoever shows this workspace to close it.
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                if (_closeCommand == null)
                    _closeCommand = new RelayCommand(param => this.OnRequestClose());
                return _closeCommand;
            }
        }

        public event EventHandler RequestClose;

        protected void OnRequestClose()
        {
            EventHandler handler = this.RequestClose;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
