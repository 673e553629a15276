/*
 * A user control whose constructor does nothing but build its layout from the XAML markup.
 */
using System.Windows.Controls;

namespace MellaLio.Enterprise.ManagerApp.View
{
    /// <summary>
    /// Interaction logic for WeekPowerChartView.xaml
    /// </summary>
    public partial class WeekPowerChartView : UserControl
    {
        public WeekPowerChartView()
        {
            // Creates the elements declared in the markup.
            InitializeComponent();
        }
    }
}
