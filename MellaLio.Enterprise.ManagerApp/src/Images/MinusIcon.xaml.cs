using System.Windows.Controls;
using System.Windows;

namespace MellaLio.Enterprise.ManagerApp.Images
{
    /// <summary>
    /// Interaction logic for MinusIcon.xaml
    /// </summary>
    public partial class MinusIcon : UserControl
    {
        public MinusIcon()
        {
            // Builds the XAML tree; Base, Border and Base_Copy are null before this.
            InitializeComponent();
        }
    }
}
