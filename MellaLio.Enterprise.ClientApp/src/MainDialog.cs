using System;
using System.Windows.Forms;

namespace MellaLio.Enterprise.ClientApp
{
    /// <summary>
    /// Settings window of the agent, opened when it runs with no argument: edits the client
    /// configuration, loads the configuration from the server on request and lists the debug
    /// messages while debugging is on.
    /// </summary>
    public partial class MainDialog : Form
    {
        public MainDialog()
        {
            InitializeComponent();

            serverNameTextBox.Text = ClientConfiguration.Instance.ServerName;
            debugCheckBox.Checked = ClientConfiguration.Instance.DebugOn;

            // Logger raises DebugLogged only while DebugOn is set.
            Logger.DebugLogged += new Logger.DebugMessageHandler(Logger_DebugLogged);
        }

        /// <summary>
        /// Writes the settings to client.config; later server calls go to the saved server name.
        /// </summary>
        private void saveButton_Click(object sender, EventArgs e)
        {
            try
            {
                ClientConfiguration.Instance.ServerName = serverNameTextBox.Text;
                ClientConfiguration.Instance.DebugOn = debugCheckBox.Checked;
                ClientConfiguration.Instance.Save();

                Repository.SetConfiguration(ClientConfiguration.Instance.ServerName);
                ShowMessage(String.Format(ClientStrings.MainDialog_SettingsSaved, ClientConfiguration.FilePath));
            }
            catch (Exception ex)
            {
                ShowMessage(ex.Message);
            }
        }

        private void debugCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Logger.DebugOn = debugCheckBox.Checked;
        }

        /// <summary>
        /// Loads the configuration from the server as /loadconfig does and shows the licence
        /// status and the plans that came back. A failure is shown in the window, not thrown.
        /// </summary>
        private void loadButton_Click(object sender, EventArgs e)
        {
            statusValueLabel.Text = String.Empty;
            plansListView.Items.Clear();
            Cursor = Cursors.WaitCursor;

            try
            {
                PowerTaskLoadResultSet result = PowerScheduleProcessor.LoadConfiguration(ClientConfiguration.SchemesPath);
                HeartbeatProcessor.ConfigureHeartbeat();

                statusValueLabel.Text = result.ClientStatus.ToString();
                foreach (PowerTask task in result.PowerTaskCollection)
                    plansListView.Items.Add(new ListViewItem(new string[] { task.Name, task.TimeSummary }));

                ShowMessage(String.Format(ClientStrings.MainDialog_ConfigurationLoaded, ClientConfiguration.Instance.ServerName));
            }
            catch (Exception ex)
            {
                // The validator's messages arrive as ClientValidationException; an unreachable
                // server as a web exception.
                ShowMessage(ex.Message);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void ShowMessage(string message)
        {
            messageTextBox.Lines = message.Split('\n');
        }

        private void Logger_DebugLogged(string message)
        {
            // Messages may be logged from another thread.
            if (InvokeRequired)
                BeginInvoke(new Logger.DebugMessageHandler(Logger_DebugLogged), message);
            else
                debugListBox.Items.Add(message);
        }

        private void MainDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            Logger.DebugLogged -= new Logger.DebugMessageHandler(Logger_DebugLogged);
        }
    }
}
