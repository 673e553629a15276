/*
 * Moves keyboard focus into textBox1 whenever its enabled state changes, so that once the box is
 * enabled the user can type into it straight away.
 */
using System.Windows.Controls;

namespace MellaLio.Enterprise.ManagerApp.View
{
    /// <summary>
    /// Interaction logic for ConfigView.xaml
    /// </summary>
    public partial class ConfigView : UserControl
    {
        public ConfigView()
        {
            InitializeComponent();
            textBox1.IsEnabledChanged += new System.Windows.DependencyPropertyChangedEventHandler(textBox1_IsEnabledChanged);
        }

        void textBox1_IsEnabledChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            textBox1.Focus();
        }

    }
}
