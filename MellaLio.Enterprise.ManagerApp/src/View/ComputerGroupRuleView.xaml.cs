/*
 * Code-behind for a WPF user control that adds nothing beyond loading its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;

namespace MellaLio.Enterprise.ManagerApp.View
{
    /// <summary>
    /// Interaction logic for ComputerGroupRuleView.xaml
    /// </summary>
    public partial class ComputerGroupRuleView : UserControl
    {
        public ComputerGroupRuleView()
        {
            // Must run before any named child element is accessed.
            InitializeComponent();
        }
    }
}
