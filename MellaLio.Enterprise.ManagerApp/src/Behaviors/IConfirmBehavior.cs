namespace MellaLio.Enterprise.ManagerApp.Behaviors
{
    /// <summary>
    /// Asks the user to confirm an action; true means go ahead.
    /// </summary>
    public interface IConfirmBehavior
    {
        bool ConfirmRequest(string confirmText, string caption, string okText, string cancelText);
    }
}
