using System.Windows;
using System.Windows.Data;

namespace MellaLio.Enterprise.ManagerApp.Controls
{
    /// <summary>
    /// The window ModalDialogManager shows a dialog in. Its DataContext is the manager: the
    /// content is the manager's Workspace, the title the workspace's DisplayName, and size and
    /// resize mode come from the manager's Dialog* properties.
    /// </summary>
    public class ModalDialogFrame : Window
    {
        public ModalDialogFrame()
        {
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = false;
            SetBinding(ContentProperty, new Binding("Workspace"));
            SetBinding(TitleProperty, new Binding("Workspace.DisplayName"));
            SetBinding(HeightProperty, new Binding("DialogHeight"));
            SetBinding(WidthProperty, new Binding("DialogWidth"));
            SetBinding(ResizeModeProperty, new Binding("DialogResizeMode"));
        }
    }
}
