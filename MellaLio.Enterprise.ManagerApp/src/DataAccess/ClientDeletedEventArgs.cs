namespace MellaLio.Enterprise.ManagerApp.DataAccess
{
    /// <summary>
    /// Raised after a client was deleted on the server; Client is the deleted client.
    /// </summary>
    public class ClientDeletedEventArgs : ClientEventArgs
    {
    }
}
