using System.Windows.Controls;
using System.Windows;

namespace MellaLio.Enterprise.ManagerApp.Images
{
    /// <summary>
    /// Interaction logic for CheckIcon.xaml
    /// </summary>
    public partial class CheckIcon : UserControl
    {
        public CheckIcon()
        {
            // Builds the XAML tree; Base, Border and Base_Copy are null before this.
            InitializeComponent();
        }
    }
}
