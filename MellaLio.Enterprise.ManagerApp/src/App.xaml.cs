using System.Windows;
using MellaLio.Enterprise.ManagerApp.Behaviors;
using MellaLio.Enterprise.ManagerApp.DataAccess;
using MellaLio.Enterprise.ManagerApp.ViewModel;

namespace MellaLio.Enterprise.ManagerApp
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Creates the repository (not yet connected), the message-box behaviours and the main
        /// view model, and shows the main window with it.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            MainWindow window = new MainWindow();
            var viewModel = new MainWindowViewModel(new Repository(), new MessageBoxConfirmBehavior(), new MessageBoxNotifyBehavior());
            window.DataContext = viewModel;
            window.Show();
        }
    }
}
