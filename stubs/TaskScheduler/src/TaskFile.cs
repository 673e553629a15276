// Stand-in for the Windows Task Scheduler wrapper (Microsoft.Win32.TaskScheduler), which drives
// the Windows COM scheduler that this machine lacks. Registered tasks are kept as files in the
// folder named by MELLALIO_TASKS; nothing is ever run.
using System;
using System.Globalization;
using System.Xml.Linq;

namespace Microsoft.Win32.TaskScheduler
{
    /// <summary>
    /// Writes a registered task to its XML file and reads it back.
    /// </summary>
    internal static class TaskFile
    {
        public static void Write(string file, TaskDefinition td, string userId, TaskLogonType logonType)
        {
            XElement triggers = new XElement("Triggers");
            foreach (Trigger t in td.Triggers)
            {
                XElement trigger = new XElement(t.GetType().Name,
                    new XAttribute("StartBoundary", t.StartBoundary.ToString("o")),
                    new XAttribute("EndBoundary", t.EndBoundary.ToString("o")),
                    new XElement("Repetition",
                        new XAttribute("Interval", t.Repetition.Interval.ToString("c")),
                        new XAttribute("Duration", t.Repetition.Duration.ToString("c")),
                        new XAttribute("StopAtDurationEnd", t.Repetition.StopAtDurationEnd)));
                if (t.Id != null)
                    trigger.Add(new XAttribute("Id", t.Id));
                if (t is WeeklyTrigger)
                    trigger.Add(new XAttribute("DaysOfWeek", ((WeeklyTrigger)t).DaysOfWeek));
                triggers.Add(trigger);
            }

            XElement actions = new XElement("Actions");
            foreach (Action a in td.Actions)
            {
                // Every action is cast to ExecAction, so registering any other action type throws
                // InvalidCastException here, while the library also stores e-mail, message and COM
                // handler actions.
                ExecAction exec = (ExecAction)a;
                actions.Add(new XElement("Exec",
                    new XAttribute("Path", exec.Path ?? ""),
                    new XAttribute("Arguments", exec.Arguments ?? ""),
                    new XAttribute("WorkingDirectory", exec.WorkingDirectory ?? "")));
            }

            new XElement("Task",
                new XElement("RegistrationInfo", new XAttribute("Description", td.RegistrationInfo.Description ?? "")),
                new XElement("Principal", new XAttribute("UserId", userId ?? ""), new XAttribute("LogonType", logonType)),
                new XElement("Settings",
                    new XAttribute("RunOnlyIfLoggedOn", td.Settings.RunOnlyIfLoggedOn),
                    new XAttribute("WakeToRun", td.Settings.WakeToRun),
                    new XAttribute("DisallowStartIfOnBatteries", td.Settings.DisallowStartIfOnBatteries),
                    new XAttribute("StopIfGoingOnBatteries", td.Settings.StopIfGoingOnBatteries),
                    new XAttribute("StartWhenAvailable", td.Settings.StartWhenAvailable)),
                triggers,
                actions).Save(file);
        }

        public static TaskDefinition Read(string file)
        {
            XElement task = XElement.Load(file);
            TaskDefinition td = new TaskDefinition();
            td.RegistrationInfo.Description = (string)task.Element("RegistrationInfo").Attribute("Description");

            XElement principal = task.Element("Principal");
            td.Principal.UserId = (string)principal.Attribute("UserId");
            td.Principal.LogonType = (TaskLogonType)Enum.Parse(typeof(TaskLogonType), (string)principal.Attribute("LogonType"));

            XElement settings = task.Element("Settings");
            td.Settings.RunOnlyIfLoggedOn = (bool)settings.Attribute("RunOnlyIfLoggedOn");
            td.Settings.WakeToRun = (bool)settings.Attribute("WakeToRun");
            td.Settings.DisallowStartIfOnBatteries = (bool)settings.Attribute("DisallowStartIfOnBatteries");
            td.Settings.StopIfGoingOnBatteries = (bool)settings.Attribute("StopIfGoingOnBatteries");
            td.Settings.StartWhenAvailable = (bool)settings.Attribute("StartWhenAvailable");

            foreach (XElement e in task.Element("Triggers").Elements())
            {
                Trigger t;
                // Only "WeeklyTrigger" and "DailyTrigger" are told apart on reading; any other
                // saved trigger comes back as a TimeTrigger, whereas the library keeps each
                // trigger's own type.
                if (e.Name == "WeeklyTrigger")
                    t = new WeeklyTrigger { DaysOfWeek = (DaysOfTheWeek)Enum.Parse(typeof(DaysOfTheWeek), (string)e.Attribute("DaysOfWeek")) };
                else if (e.Name == "DailyTrigger")
                    t = new DailyTrigger();
                else
                    t = new TimeTrigger();
                t.Id = (string)e.Attribute("Id");
                t.StartBoundary = DateTime.Parse((string)e.Attribute("StartBoundary"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                t.EndBoundary = DateTime.Parse((string)e.Attribute("EndBoundary"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                XElement r = e.Element("Repetition");
                t.Repetition.Interval = TimeSpan.Parse((string)r.Attribute("Interval"), CultureInfo.InvariantCulture);
                t.Repetition.Duration = TimeSpan.Parse((string)r.Attribute("Duration"), CultureInfo.InvariantCulture);
                t.Repetition.StopAtDurationEnd = (bool)r.Attribute("StopAtDurationEnd");
                td.Triggers.Add(t);
            }

            foreach (XElement e in task.Element("Actions").Elements("Exec"))
                td.Actions.Add(new ExecAction((string)e.Attribute("Path"), (string)e.Attribute("Arguments"), (string)e.Attribute("WorkingDirectory")));
            return td;
        }
    }
}
