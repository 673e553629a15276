using System;

namespace MellaLio
{
    /// <summary>
    /// Gives the power adapter for the running OS and the facts about the OS the callers need.
    /// </summary>
    public static class OSProvider
    {
        /// <summary>
        /// A new XPPowerAdapter on each call, so each caller's list of schemes stays its own.
        /// </summary>
        public static IOSPowerAdapter GetAdapter()
        {
            return new XPPowerAdapter();
        }

        /// <summary>
        /// True on Windows XP and older (NT 5.x), which have only the version 1 task scheduler.
        /// </summary>
        public static bool IsXP
        {
            get
            {
                OperatingSystem os = Environment.OSVersion;
                return os.Platform == PlatformID.Win32NT && os.Version.Major < 6;
            }
        }

        /// <summary>
        /// A scheme read from the OS belongs to a stored task when its description carries the
        /// task's Id, as XPPowerAdapter writes it.
        /// </summary>
        public static bool ArePowerTasksLinked(PowerTask task, PowerTask osScheme)
        {
            return osScheme.PowerScheme.Description.Contains(task.Id.ToString());
        }
    }
}
