/*
 * Shows a save-file dialog for a view model that has no access to the UI. Binding a view model to
 * SaveViewModel subscribes the control to that view model's RequestShow event. Each time the event
 * is raised, the control opens a dialog configured from the view model's properties and hands the
 * resulting path back through SelectFile. Replacing the bound view model moves the subscription
 * from the old view model to the new one.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace MellaLio.Enterprise.ManagerApp.Controls
{
    public class SaveFileDialogControl : Control
    {
        public static readonly DependencyProperty SaveViewModelProperty =
            DependencyProperty.Register("SaveViewModel", typeof(ISaveFileViewModel), typeof(SaveFileDialogControl),
                                        new UIPropertyMetadata(OnViewModelChanged));

        public ISaveFileViewModel SaveViewModel
        {
            get
            {
                return (ISaveFileViewModel)GetValue(SaveViewModelProperty);
            }
            set
            {
                SetValue(SaveViewModelProperty, value);
            }
        }

        /// <summary>
        /// Runs on every change of SaveViewModel. Unhooking the old value stops a replaced view
        /// model from still opening dialogs through this control.
        /// </summary>
        public static void OnViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as SaveFileDialogControl;
            if (e.OldValue != null)
            {
                var vm = e.OldValue as ISaveFileViewModel;
                vm.RequestShow -= ctrl.vm_RequestShow;
            }
            if (e.NewValue != null)
            {
                var vm = e.NewValue as ISaveFileViewModel;
                vm.RequestShow += ctrl.vm_RequestShow;
            }
        }
    

        private void vm_RequestShow(object sender, System.EventArgs e)
        {
            var dlg = new SaveFileDialog
                          {
                              Title = SaveViewModel.DisplayName,
                              InitialDirectory = SaveViewModel.InitialDirectory,
                              OverwritePrompt = SaveViewModel.OverwritePrompt,
                              DefaultExt = SaveViewModel.DefaultExt,
                              Filter = SaveViewModel.Filter
                          };
            // ShowDialog blocks until the user closes the dialog, so FileName is read only after
            // the dialog is gone.
            dlg.ShowDialog();
            SaveViewModel.SelectFile(dlg.FileName);
        }


    }
}
