using System.Windows;
using System.Windows.Controls;

namespace MellaLio.Enterprise.ManagerApp {
    /// <summary>
    /// Interaction logic for StylesPage.xaml
    /// </summary>
    public partial class StylesPage : Window {
        public StylesPage() {
            // Until this runs, the button, border and datePicker fields are null.
            InitializeComponent();
        }
    }
}
