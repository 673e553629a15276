/*
 * Code-behind for a WPF user control whose constructor does nothing but load the matching XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Runtime;
using System.Windows.Media.Animation;

namespace MellaLio.Enterprise.ManagerApp.View
{
    /// <summary>
    /// Interaction logic for PowerPlanView.xaml
    /// </summary>
    public partial class PowerPlanView : UserControl
    {
        public PowerPlanView()
        {
            // Connects the fields named in the XAML here.
            InitializeComponent();
        }
    }
}
