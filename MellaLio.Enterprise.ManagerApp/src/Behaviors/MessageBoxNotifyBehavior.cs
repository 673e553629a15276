using System.Windows;

namespace MellaLio.Enterprise.ManagerApp.Behaviors
{
    /// <summary>
    /// Notifies through a message box with an OK button.
    /// </summary>
    public class MessageBoxNotifyBehavior : INotifyBehavior
    {
        public void NotifyRequest(string notifyText, string caption, string okText)
        {
            MessageBox.Show(notifyText, caption, MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}
