/*
 * Keeps a Windows scheduled task that periodically runs the client executable with /loadconfig, so
 * the client re-syncs with the server every configured update interval. ConfigureHeartbeat removes
 * any existing task of the same name, builds a trigger suited to the scheduler version on the
 * machine, and registers the task under the SYSTEM account. DeleteHeartbeatTask treats a missing
 * task as already deleted.
 */
using System;
using System.IO;
using Microsoft.Win32.TaskScheduler;

namespace MellaLio.Enterprise.ClientApp
{
    public static class HeartbeatProcessor
    {
        private const string TaskName = "MellaLio Task - Heartbeat";

        public static void ConfigureHeartbeat()
        {
            using (TaskService ts = new TaskService())
            {
                // Clears the old task first; if none exists, the FileNotFoundException is
                // swallowed inside DeleteHeartbeatTask.
                DeleteHeartbeatTask();

                TaskDefinition tdHeartbeat = ts.NewTask();
                tdHeartbeat.RegistrationInfo.Description = ClientStrings.HeartbeatProcessor_TaskDescription;

                if (OSProvider.IsXP)
                {
                    //v1 task scheduler
                    DailyTrigger dt = new DailyTrigger();
                    // The first run is one interval from now; with a 30-minute interval registered
                    // at 10:00, runs fall at 10:30, 11:00 and so on.
                    dt.StartBoundary = DateTime.Now + ClientConfiguration.Instance.UpdateInterval;
                    dt.Repetition.Duration = TimeSpan.FromDays(9);
                    dt.Repetition.Interval = ClientConfiguration.Instance.UpdateInterval;
                    tdHeartbeat.Triggers.Add(dt);
                }
                else
                {
                    TimeTrigger tt = (TimeTrigger)tdHeartbeat.Triggers.Add(new TimeTrigger());
                    tt.StartBoundary = DateTime.Now + ClientConfiguration.Instance.UpdateInterval;
                    tt.EndBoundary = DateTime.Today + TimeSpan.FromDays(999);
                    tt.Id = "Repeating Trigger";
                    tt.Repetition.Interval = ClientConfiguration.Instance.UpdateInterval;
                    // A zero duration sets no fixed end to the repetition, so runs continue until
                    // EndBoundary, 999 days from today.
                    tt.Repetition.Duration = TimeSpan.FromMinutes(0);
                    tt.Repetition.StopAtDurationEnd = true;
                }


                // Each run re-enters Program.Main with /loadconfig, which calls ConfigureHeartbeat
                // again, so the trigger picks up any interval the server has changed.
                tdHeartbeat.Actions.Add(new ExecAction(ClientConfiguration.BasePath + "\\MellaLio.exe", "/loadconfig", ClientConfiguration.BasePath));

                tdHeartbeat.Principal.LogonType = TaskLogonType.InteractiveToken;
                tdHeartbeat.Principal.UserId = @"NT AUTHORITY\SYSTEM";
                tdHeartbeat.Settings.RunOnlyIfLoggedOn = false;
                tdHeartbeat.Settings.WakeToRun = false;
                tdHeartbeat.Settings.DisallowStartIfOnBatteries = false;
                tdHeartbeat.Settings.StopIfGoingOnBatteries = false;

                ts.RootFolder.RegisterTaskDefinition(HeartbeatProcessor.TaskName, tdHeartbeat, TaskCreation.CreateOrUpdate, null, null, TaskLogonType.ServiceAccount, null);
            }
        }


        public static void DeleteHeartbeatTask()
        {
            using (TaskService ts = new TaskService())
            {
                try
                {
                    ts.RootFolder.DeleteTask(TaskName);
                }
                catch(FileNotFoundException)
                {
                    //we will just ignore it, the task might never have existed
                }
            }
        }
    }
}
