using MellaLio.Common;

namespace MellaLio.Enterprise.ClientApp
{
    /// <summary>
    /// The schedule the server sent for this client, together with the licence status and the
    /// ping settings that came with it.
    /// </summary>
    public class ClientPowerSchedule
    {
        private PowerSchedule powerSchedule;

        public PowerSchedule PowerSchedule
        {
            get { return powerSchedule; }
            set { powerSchedule = value; }
        }

        private ClientStatus status;

        public ClientStatus Status
        {
            get { return status; }
            set { status = value; }
        }

        private bool sendPings;

        public bool SendPings
        {
            get { return sendPings; }
            set { sendPings = value; }
        }

        private int pingInterval;

        /// <summary>
        /// Minutes between two pings.
        /// </summary>
        public int PingInterval
        {
            get { return pingInterval; }
            set { pingInterval = value; }
        }
    }
}
