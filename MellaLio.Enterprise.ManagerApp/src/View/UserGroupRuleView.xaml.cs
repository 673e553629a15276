/*
 * User control for the user-group rule screen, defined entirely in XAML; the code-behind adds no
 * handlers or state.
 */
using System.Windows;
using System.Windows.Controls;

using MellaLio.Enterprise.ManagerApp.ViewModel;
using MellaLio.Server.Rules;
using MellaLio.Enterprise.ManagerApp.Controls;

namespace MellaLio.Enterprise.ManagerApp.View
{
    /// <summary>
    /// Interaction logic for UserGroupRuleView.xaml
    /// </summary>
    public partial class UserGroupRuleView : UserControl
    {
        public UserGroupRuleView()
        {
            // Must run before any named element from the markup is accessed.
            InitializeComponent();
        }
    }
}
