using System;
using System.ComponentModel;
using MellaLio.Enterprise.ManagerApp.DataAccess;

namespace MellaLio.Enterprise.ManagerApp.ViewModel
{
    /// <summary>
    /// Base of every view model: property change notification, the repository it works on, a
    /// display name, and disposal through OnDispose.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged, IDisposable
    {
        protected IRepository _repo;

        protected ViewModelBase(IRepository repo)
        {
            _repo = repo;
        }

        /// <summary>
        /// The repository the view model reads and writes through.
        /// </summary>
        public IRepository Repository
        {
            get { return _repo; }
        }

        /// <summary>
        /// The name shown for this view model, e.g. as a tab header.
        /// </summary>
        public virtual string DisplayName { get; protected set; }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// An empty or null name tells listeners that every property changed.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion // INotifyPropertyChanged Members

        #region IDisposable Members

        public void Dispose()
        {
            this.OnDispose();
        }

        /// <summary>
        /// Subclasses release their event subscriptions here.
        /// </summary>
        protected virtual void OnDispose()
        {
        }

        #endregion // IDisposable Members
    }
}
