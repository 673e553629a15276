namespace MellaLio.Server
{
    /// <summary>
    /// The answer to a client's GetPowerSchedule.
    /// </summary>
    public class ScheduleResult
    {
        private bool success;
        /// <summary>
        /// False when no schedule could be given; Result and ErrorDetails then say why.
        /// </summary>
        public bool Success
        {
            get { return success; }
            set { success = value; }
        }

        private string result;
        /// <summary>
        /// "ComputerAccountNotFoundException", "NoMatchingRule" (or the type name of an error),
        /// "AcquiredLicense", "UnlicensedClient", "DeactivatedClient" or "OK".
        /// </summary>
        public string Result
        {
            get { return result; }
            set { result = value; }
        }

        private string errorDetails;
        public string ErrorDetails
        {
            get { return errorDetails; }
            set { errorDetails = value; }
        }

        private string payload;
        /// <summary>
        /// The PowerSchedule, serialized by SerializationUtil.
        /// </summary>
        public string Payload
        {
            get { return payload; }
            set { payload = value; }
        }

        private bool sendPings;
        public bool SendPings
        {
            get { return sendPings; }
            set { sendPings = value; }
        }

        private int pingInterval;
        /// <summary>
        /// Minutes between the client's pings.
        /// </summary>
        public int PingInterval
        {
            get { return pingInterval; }
            set { pingInterval = value; }
        }
    }
}
