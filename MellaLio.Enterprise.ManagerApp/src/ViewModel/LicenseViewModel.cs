using System;
using MellaLio.Enterprise.ManagerApp.DataAccess;
using MellaLio.Server;

namespace MellaLio.Enterprise.ManagerApp.ViewModel
{
    /// <summary>
    /// One licence key, decoded for the server it was issued to. A key that does not decode shows
    /// as invalid, with no count or expiry.
    /// </summary>
    public class LicenseViewModel : ViewModelBase
    {
        string _key;
        License _license;

        public LicenseViewModel(IRepository repo, string key)
            : base(repo)
        {
            _key = key;
            try
            {
                _license = new License(key, _repo.GetServerName());
            }
            catch (KeyParseException)
            {
                _license = null;
            }
        }

        public string Key
        {
            get { return _key; }
        }

        public string Name
        {
            get { return _license == null ? Strings.LicenseViewModel_InvalidKey : _license.Name; }
        }

        public int Count
        {
            get { return _license == null ? 0 : _license.Count; }
        }

        public DateTime? Expiration
        {
            get { return _license == null ? (DateTime?)null : _license.Expiration; }
        }

        public bool IsExpired
        {
            get { return _license == null || _license.IsExpired; }
        }
    }
}
