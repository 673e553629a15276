namespace MellaLio.Enterprise.ClientApp
{
    /// <summary>
    /// Licence status of the client as the server reports it; the values are the server's status codes.
    /// </summary>
    public enum ClientStatus
    {
        /// <summary>
        /// Client is active
        /// </summary>
        Active = 0,
        /// <summary>
        /// Client is unlicensed
        /// </summary>
        Unlicensed = 1,
        /// <summary>
        /// Client has been deactivated
        /// </summary>
        Deactivated = 2
    }
}
