/*
 * Entry point that picks either a command-line batch mode or the interactive dialog. Logger and
 * server settings are set up from the client configuration before either path. Only the first
 * argument is checked, lowercased and matched by substring against /set:, /loadconfig and /ping in
 * that order. In batch mode exceptions go to the event log and stderr and are not rethrown. With
 * no arguments, MainDialog runs, and Application_ThreadException handles unhandled exceptions on
 * the UI thread.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using MellaLio.Common;

namespace MellaLio.Enterprise.ClientApp
{
    static class Program
    {
        public const string EventLogSourceName = "MellaLioClient";

        [STAThread]
        static void Main(string[] args)
        {
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);

            //Initialization logic needed by all boot paths
            Logger.EventLogSourceName = EventLogSourceName;
            Logger.DebugOn = ClientConfiguration.Instance.DebugOn;
            Repository.SetConfiguration(ClientConfiguration.Instance.ServerName);

            if (args.Length > 0)
            {
                try
                {
                    string arg = args[0];

                    // Substring matching means "/SET:Balanced" or "x/set:y" both match; an
                    // argument containing several keywords takes the first branch.
                    if (arg.ToLower().Contains("/set:"))
                    {
                        SetArgProcessor.ApplyPowerScheme(arg, ClientConfiguration.SchemesPath);

                        try
                        {
							// A failed status report is ignored so that a scheme that was applied
							// is not logged as an error.
							Repository.SendPowerStatus();
						}
                        catch(Exception)
                        {
                            //unable to send power status, ignore
                        }
                    }
                    else if (arg.ToLower().Contains("/loadconfig"))
                    {
                        Logger.LogMessage("Loading mellalio configuration from server", EventLogEntryType.Information);
                        // Configuration is loaded before the heartbeat is re-registered, because
                        // loading may save a new UpdateInterval that the trigger then reads.
                        PowerScheduleProcessor.BatchLoadConfiguration();
                        HeartbeatProcessor.ConfigureHeartbeat();
                    }
                    else if (arg.ToLower().Contains("/ping"))
                    {
                        Repository.SendClientPing();
                    }
                }
                catch (System.Exception e)
                {
                    Logger.LogMessage(e.ToString(), EventLogEntryType.Error);
                    Console.Error.WriteLine(e.ToString());
                }
            }
            else
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new MainDialog());
            }
        }

        /// <summary>
        /// Logs the exception, shows it to the user, then exits the application.
        /// </summary>
        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Logger.LogMessage("Unexpected Exception:" + e.Exception.ToString(), EventLogEntryType.Error);

            MessageBox.Show("Unexpected Exception Details:\n" + e.Exception.ToString(), "An unexpected exception occurred.  Application will exit.", MessageBoxButtons.OK, MessageBoxIcon.Error);

            Application.Exit();
        }
    }
}
