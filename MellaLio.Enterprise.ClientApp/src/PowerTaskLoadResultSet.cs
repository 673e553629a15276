namespace MellaLio.Enterprise.ClientApp
{
    /// <summary>
    /// Represents the result of loading tasks from server config or repository.xml
    /// </summary>
    public class PowerTaskLoadResultSet
    {
        /// <summary>
        /// Holds the local task collection after syncing with the server, together with the licence
        /// status the server reported.
        /// </summary>
        private PowerTaskCollection powerTaskCollection;

        public PowerTaskCollection PowerTaskCollection
        {
            get { return powerTaskCollection; }
            set { powerTaskCollection = value; }
        }

        private ClientStatus clientStatus;

        public ClientStatus ClientStatus
        {
            get { return clientStatus; }
            set { clientStatus = value; }
        }
    }
}
