/*
 * WPF user control whose visuals come entirely from its XAML markup.
 */
using System.Windows.Controls;

namespace MellaLio.Enterprise.ManagerApp.Images
{
    /// <summary>
    /// Interaktionslogik für ExclamationIcon.xaml
    /// </summary>
    public partial class ExclamationIcon : UserControl
    {
        public ExclamationIcon()
        {
            // Loads the XAML-defined content into this instance.
            InitializeComponent();
        }
    }
}
