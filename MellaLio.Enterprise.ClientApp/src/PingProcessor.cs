using System;
using MellaLio.Enterprise.ClientApp;
using Microsoft.Win32.TaskScheduler;

namespace MellaLio.Enterprise.ClientApp
{
	public static class PingProcessor
	{
		const string TaskName = "MellaLio Task - Ping";

        /// <summary>
        /// Always removes the existing ping task first, so calling with shouldPing false just turns
        /// pings off.
        /// </summary>
        public static void ConfigurePings(bool shouldPing, int interval)
        {
			using (TaskService ts = new TaskService())
			{
                DeletePingTask();

                if (shouldPing)
                {
					// Create a new task definition and assign properties
					TaskDefinition td = ts.NewTask();
					td.RegistrationInfo.Description = ClientStrings.HeartbeatProcessor_TaskDescription;

					// Create a trigger that will fire the task at PingInterval and repeat every PingInterval
					if (OSProvider.IsXP == true)
					{
						DailyTrigger dt = new DailyTrigger();
						// The first ping comes one interval after setup, e.g. at 10:30 when configured
						// at 10:00 with interval 30.
						dt.StartBoundary = DateTime.Now + TimeSpan.FromMinutes(interval);
						dt.Repetition.Duration = TimeSpan.FromDays(9);
						dt.Repetition.Interval = TimeSpan.FromMinutes(interval);
						td.Triggers.Add(dt);
					}
					else
					{
						TimeTrigger tt = (TimeTrigger)td.Triggers.Add(new TimeTrigger());
						tt.StartBoundary = DateTime.Now + TimeSpan.FromMinutes(interval);
						tt.EndBoundary = DateTime.Today + TimeSpan.FromDays(999);
						tt.Id = "Repeating Trigger";
						tt.Repetition.Interval = TimeSpan.FromMinutes(interval);
						// A zero duration makes the repetition run with no end, until EndBoundary, 999
						// days from today.
						tt.Repetition.Duration = TimeSpan.FromMinutes(0);
						tt.Repetition.StopAtDurationEnd = true;
					}

					td.Actions.Add(new ExecAction(ClientConfiguration.BasePath + "\\MellaLio.exe", "/ping", ClientConfiguration.BasePath));

                    /*Force the options needed to allow this
                     * task to run with no one logged in
                     * to an XP machine.
                     */

					td.Principal.LogonType = TaskLogonType.InteractiveToken;
					// The task runs as SYSTEM so pings go out even when no user is logged on.
					td.Principal.UserId = "NT AUTHORITY\\SYSTEM";
                    td.Settings.RunOnlyIfLoggedOn = false;
                    td.Settings.WakeToRun = false;
                    // Pings are skipped on battery but a running ping is not stopped when power is
                    // lost.
                    td.Settings.DisallowStartIfOnBatteries = true;
                    td.Settings.StopIfGoingOnBatteries = false;
                
				
					// Register the task in the root folder
					ts.RootFolder.RegisterTaskDefinition(TaskName, td, TaskCreation.CreateOrUpdate, null, null, TaskLogonType.ServiceAccount, null);
				}
			}
		}

		/// <summary>
		/// Deleting a task that does not exist is ignored, so this may be called at any time.
		/// </summary>
		public static void DeletePingTask()
		{
			using (TaskService ts = new TaskService())
			{
				try
				{
					ts.RootFolder.DeleteTask(TaskName);
				}
				catch (System.IO.FileNotFoundException)
				{
					//Doesn't really matter if there was no task
					//Suppress exception
				}
			}
		}
	}
}
