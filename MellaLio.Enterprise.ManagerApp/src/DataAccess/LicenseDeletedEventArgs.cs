/*
 * Carries the key of a licence just removed, for IRepository's LicenseDeleted handlers.
 */
using System;

namespace MellaLio.Enterprise.ManagerApp.DataAccess
{
    public class LicenseDeletedEventArgs : EventArgs
    {
        private string licenseKey;
        public string LicenseKey
        {
            get { return licenseKey; }
            set { licenseKey = value; }
        }
    }
}
