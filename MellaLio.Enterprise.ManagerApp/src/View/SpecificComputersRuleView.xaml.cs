/*
 * Builds the visual tree declared in this control's XAML when it is constructed, and does nothing
 * else.
 */
using System.Windows.Controls;

namespace MellaLio.Enterprise.ManagerApp.View
{
    /// <summary>
    /// Interaction logic for SpecificComputersRuleView.xaml
    /// </summary>
    public partial class SpecificComputersRuleView : UserControl
    {
        public SpecificComputersRuleView()
        {
            InitializeComponent();
        }
    }
}
