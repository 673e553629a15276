/*
 * User control whose content comes wholly from its XAML markup, with no code-behind logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace MellaLio.Enterprise.ManagerApp.View
{
    /// <summary>
    /// Interaction logic for AllLicensesView.xaml
    /// </summary>
    public partial class AllLicensesView : UserControl
    {
        public AllLicensesView()
        {
            // Builds the markup-defined elements; named controls exist only after this returns.
            InitializeComponent();
        }
    }
}
