/*
 * Event argument types that carry a Client, plus a subclass that adds an integer status, each
 * exposed through plain settable properties.
 */
using System;
using MellaLio.Enterprise.ManagerApp.ManagerService;

namespace MellaLio.Enterprise.ManagerApp.DataAccess
{
    public class ClientEventArgs : EventArgs
    {
        private Client client;
        public Client Client
        {
            get { return client; }
            set { client = value; }
        }
    }

    /// <summary>
    /// Handlers that take ClientEventArgs also accept this subclass.
    /// </summary>
    public class ClientStatusChangedEventArgs : ClientEventArgs
    {
        /// <summary>
        /// Starts at 0 until it is set.
        /// </summary>
        private int status;
        public int Status
        {
            get { return status; }
            set { status = value; }
        }
    }
}
