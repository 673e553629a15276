/*
 * WPF user control view whose layout comes from its XAML markup; the constructor only loads that
 * markup.
 */
using System.Windows.Controls;
using System.Windows;

namespace MellaLio.Enterprise.ManagerApp.View
{
    /// <summary>
    /// Interaktionslogik für AllClientsView.xaml
    /// </summary>
    public partial class AllClientsView : UserControl
    {
        public AllClientsView()
        {
            // Must run before any named XAML element is accessed, since it creates them.
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
