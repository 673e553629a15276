namespace MellaLio.Enterprise.ManagerApp.Behaviors
{
    /// <summary>
    /// Tells the user something and waits until it is acknowledged.
    /// </summary>
    public interface INotifyBehavior
    {
        void NotifyRequest(string notifyText, string caption, string okText);
    }
}
