/*
 * Opens and closes a modal window on behalf of a dialog view model bound to Workspace. Assigning
 * Workspace subscribes to the new view model's RequestShow and RequestClose events and drops the
 * old one's handlers, closing any window it left open. RequestShow builds a fresh ModalDialogFrame
 * owned by the nearest enclosing Window and shows it modally, and RequestClose closes the most
 * recent frame. DialogHeight, DialogWidth and DialogResizeMode live on this control, which becomes
 * the frame's DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using MellaLio.Enterprise.ManagerApp.ViewModel;

namespace MellaLio.Enterprise.ManagerApp.Controls
{
    public class ModalDialogManager : Control
    {
        /// <summary>
        /// Latest frame opened by vm_RequestShow. It is kept after the frame closes, so every close
        /// path checks IsVisible first.
        /// </summary>
        private ModalDialogFrame _window;
        public DialogViewModel Workspace
        {
            get { return (DialogViewModel)GetValue(WorkspaceProperty); }
            set { SetValue(WorkspaceProperty, value); }
        }

        public static readonly DependencyProperty WorkspaceProperty =
            DependencyProperty.Register("Workspace", typeof(DialogViewModel), typeof(ModalDialogManager),
            new UIPropertyMetadata(OnDialogChanged));
        /// <summary>
        /// Registered without metadata, so these stay at 0.0 and ResizeMode.NoResize until set.
        /// </summary>
        public static readonly DependencyProperty DialogHeightProperty =
             DependencyProperty.Register("DialogHeight", typeof(double), typeof(ModalDialogManager));
        public static readonly DependencyProperty DialogWidthProperty =
             DependencyProperty.Register("DialogWidth", typeof(double), typeof(ModalDialogManager));
        public static readonly DependencyProperty DialogResizeModeProperty =
             DependencyProperty.Register("DialogResizeMode", typeof(ResizeMode), typeof(ModalDialogManager));

        /// <summary>
        /// Runs on every Workspace change, including changes to or from null. The old and new
        /// values are handled independently, so swapping one view model for another both detaches
        /// the old one and attaches the new one.
        /// </summary>
        public static void OnDialogChanged(
        DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dialogManager = d as ModalDialogManager;
            var oldWorkspace = e.OldValue as DialogViewModel;
            var newWorkspace = e.NewValue as DialogViewModel;
            if (oldWorkspace != null)
            {
                if (dialogManager._window != null && dialogManager._window.IsVisible) dialogManager._window.Close();

                oldWorkspace.RequestClose -= dialogManager.vm_RequestClose;
                oldWorkspace.RequestShow -= dialogManager.vm_RequestShow;
            }
            if (newWorkspace != null)
            {
                newWorkspace.RequestClose += dialogManager.vm_RequestClose;
                newWorkspace.RequestShow += dialogManager.vm_RequestShow;
            }
        }

        private void vm_RequestShow(object sender, System.EventArgs e)
        {
            var window = new ModalDialogFrame();
            _window = window;
            window.Owner = GetParentWindow(this);
            window.DataContext = this;
            // ShowDialog blocks here until the frame closes, whether the user closes it or
            // vm_RequestClose does.
            window.ShowDialog();
        }

        /// <summary>
        /// Walks the logical Parent chain upward. It returns null when the chain ends before
        /// reaching a Window, for example before the control is placed in one, and the frame is
        /// then shown with no owner.
        /// </summary>
        private Window GetParentWindow(FrameworkElement current)
        {
            if ((current as Window) != null)
            {
                return current as Window;
            }
            else if (current.Parent is FrameworkElement)
            {
                return GetParentWindow(current.Parent as FrameworkElement);
            }
            else
            {
                return null;
            }
        }
        private void vm_RequestClose(object sender, System.EventArgs e)
        {
            if(_window != null && _window.IsVisible)
                _window.Close();
        }

        public double DialogHeight
        {
            get { return (double)GetValue(DialogHeightProperty); }
            set { SetValue(DialogHeightProperty, value); }
        }

        public double DialogWidth
        {
            get { return (double)GetValue(DialogWidthProperty); }
            set { SetValue(DialogWidthProperty, value); }
        }

        public ResizeMode DialogResizeMode
        {
            get { return (ResizeMode)GetValue(DialogResizeModeProperty); }
            set { SetValue(DialogResizeModeProperty, value); }
        }
    }
}
