/*
 * Enumerates client monitoring methods; None is member zero, so it is the default value.
 */
namespace MellaLio.Server
{
    public enum ClientMonitorMethod
    {
        None,
        ClientMessage,
        ServerPing
    }
}
