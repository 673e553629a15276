/*
 * User control whose layout comes entirely from XAML; the constructor only loads that markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace MellaLio.Enterprise.ManagerApp.View
{
    /// <summary>
    /// Interaction logic for ScheduleView.xaml
    /// </summary>
    public partial class ScheduleView : UserControl
    {
        public ScheduleView()
        {
            InitializeComponent();
        }
    }
}
