using System.Windows;

namespace MellaLio.Enterprise.ManagerApp.Behaviors
{
    /// <summary>
    /// Confirms through a message box with OK and Cancel; the message box keeps its own button
    /// texts.
    /// </summary>
    public class MessageBoxConfirmBehavior : IConfirmBehavior
    {
        public bool ConfirmRequest(string confirmText, string caption, string okText, string cancelText)
        {
            return MessageBox.Show(confirmText, caption, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK;
        }
    }
}
