namespace MellaLio.Server.Repository
{
    /// <summary>
    /// Status codes for the client - mirrors the list in the current license manager server
    /// </summary>
    public static class ClientStatus
    {
        /// <summary>
        /// Client is active
        /// </summary>
        public const int Active = 0;
        /// <summary>
        /// Client is unlicensed
        /// </summary>
        public const int Unlicensed = 1;
        /// <summary>
        /// Client has been deactivated
        /// </summary>
        public const int Deactivated = 2;
    }
}
