using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Win32.TaskScheduler;
using System.Xml.Serialization;
using System.Xml;
using System.IO;

namespace MellaLio
{
    /// <summary>
    /// Plan list that serialises itself to the XML configuration file.
    /// </summary>
    public class PowerTaskCollection : List<PowerTask>
    {
        private String _savePath = "";

        public PowerTaskCollection()
        {
        }

        public PowerTaskCollection(String savePath)
        {
            _savePath = savePath;
            // The constructor loads at once and leaves the list empty if the file cannot be
            // deserialised.
            LoadFromXml(_savePath);
        }

        public PowerTask NewPowerSchemeInstance()
        {
            PowerTask pt = new PowerTask();
            pt.PowerScheme.Id = System.Guid.NewGuid();
            return pt;
        }

        /// <summary>
        /// Returns a message when another plan shares the start time on an overlapping day bitmask,
        /// null otherwise.
        /// </summary>
        public String Validate(PowerTask pt)
        {
            foreach (PowerTask task in this)
            {
                if (!task.Equals(pt))
                {
                    if (pt.PowerScheme.StartTime == task.PowerScheme.StartTime
                        && (pt.PowerScheme.StartDays & task.PowerScheme.StartDays) > 0)
                        return "Two power plans are configured to occurr at the same time: "
                            + (pt.PowerScheme.StartDays & task.PowerScheme.StartDays).ToString()
                            + " " + pt.PowerScheme.StartTime.ToShortTimeString()
                            + ".  Please adjust the time.";
                }
            }
            return null;
        }

        /// <summary>
        /// Old tasks are removed before each plan rewrites its own; always returns an empty string.
        /// </summary>
        public String MaintainTasks()
        {
            DeleteNonHeartbeatTasks();
            foreach (PowerTask pt in this)
            {
                pt.WriteTask();
            }
            return "";
        }


        /// <summary>
        /// MellaLio tasks will be created/updated by MellaLio to handle the scheduled transitions.  Non heartbeat tasks exist as a result
        /// of MellaLio v 1.3.x lack of a heartbeat.  Here, we delete any MellaLio tasks whose action does not point to /loadconfig because they
        /// are no longer needed with the heartbeat in place.
        /// </summary>
        public static void DeleteNonHeartbeatTasks()
        {
            using (TaskService ts = new TaskService())
            {
                TaskFolder root = ts.GetFolder("\\");
                // i-- keeps the index on the task that moves into the deleted slot, and the break
                // stops a task with several matching actions from being deleted twice.
                for (Int32 i = 0; i < root.Tasks.Count; i++)
                {
                    Task ta = root.Tasks[i];
                    foreach (Microsoft.Win32.TaskScheduler.Action ac in ta.Definition.Actions)
                    {

                        if (ac is ExecAction)
                        {
                            String commandLine = (((ExecAction)ac).Path + " " + ((ExecAction)ac).Arguments).ToLower();
                            if (commandLine.Contains("mellalio.exe")
                                && !commandLine.Contains("/loadconfig"))
                            {

                                root.DeleteTask(ta.Name);
                                i--;
                                break;
                            }
                        }
                    }
                }
            }
        }

        private void LoadFromXml(String path)
        {
            this.Clear();
            XmlSerializer x = new XmlSerializer(typeof(PowerTaskCollection));
            try
            {
                using (XmlTextReader reader = new XmlTextReader(path))
                {
                    // A null resolver stops external entities from being resolved while reading the
                    // file.
                    reader.XmlResolver = null;

                    PowerTaskCollection ptc = (PowerTaskCollection)x.Deserialize(reader);

                    foreach (PowerTask pt in ptc)
                    {

                        Add(pt);
                    }
                }
            }
            catch (InvalidOperationException) { }

            SortByDate();



        }

        public void SaveToXml()
        {
            if (String.IsNullOrEmpty(_savePath))
                throw new ArgumentException("a path the the configuration XML file must be provided");
            SaveToXml(_savePath);
        }

        public void SaveToXml(String path)
        {
            XmlSerializer x = new XmlSerializer(typeof(PowerTaskCollection));
            // A file that cannot be written throws, so the caller does not take the plans as saved.
            using (XmlWriter writer = new XmlTextWriter(path, Encoding.UTF8))
            {
                x.Serialize(writer, this);
            }
        }

        public void SortByDate()
        {
            this.Sort(new IncreasingDateComparer());
        }

        /// <summary>
        /// Replaces the contents with the OS schemes; these have no XML path to save to.
        /// </summary>
        public void LoadSchemesFromWindows()
        {
            this.Clear();
            IOSPowerAdapter adapter = OSProvider.GetAdapter();
            foreach (PowerTask pt in adapter.GetLocalSchemes())
            {
                Add(pt);
            }
        }


    }
}
