using System;
using System.Windows.Input;
using MellaLio.Enterprise.ManagerApp.DataAccess;

namespace MellaLio.Enterprise.ManagerApp.ViewModel
{
    /// <summary>
    /// A workspace shown as a dialog: Show raises RequestShow, which the hosting control answers
    /// by opening the dialog; RequestClose closes it again.
    /// </summary>
    public abstract class DialogViewModel : WorkspaceViewModel
    {
        ICommand _showCommand;

        protected DialogViewModel(IRepository repo)
            : base(repo)
        {
        }

        public ICommand ShowCommand
        {
            get
            {
                if (_showCommand == null)
                    _showCommand = new RelayCommand(param => this.Show());
                return _showCommand;
            }
        }

        public event EventHandler RequestShow;

        public void Show()
        {
            EventHandler handler = this.RequestShow;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
