using System.Windows;
using System.Windows.Controls;

namespace MellaLio.Enterprise.ManagerApp.Images {
    /// <summary>
    /// Interaction logic for HelpIcon.xaml
    /// </summary>
    public partial class HelpIcon {
        /// <summary>
        /// Its UserControl base comes from the XAML root, not this declaration.
        /// </summary>
        public HelpIcon() {
            InitializeComponent();
        }
    }
}
