/*
 * User control for the default-rule screen whose layout is defined entirely in XAML; the
 * code-behind only loads that markup.
 */
using System.Windows;
using System.Windows.Controls;

using MellaLio.Enterprise.ManagerApp.ViewModel;
using MellaLio.Server.Rules;

namespace MellaLio.Enterprise.ManagerApp.View
{
    /// <summary>
    /// Interaction logic for DefaultRuleView.xaml
    /// </summary>
    public partial class DefaultRuleView : UserControl
    {
        public DefaultRuleView()
        {
            InitializeComponent();
        }
    }
}
