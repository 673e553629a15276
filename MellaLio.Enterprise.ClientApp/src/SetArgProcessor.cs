using System;

namespace MellaLio.Enterprise.ClientApp
{
    /// <summary>
    /// Handles the /set:ID argument that the weekly scheduled task of each power plan runs.
    /// </summary>
    public static class SetArgProcessor
    {
        /// <summary>
        /// Applies the stored power plan whose scheme Id follows "/set:" in the argument. A
        /// malformed Id throws FormatException and an Id that no stored plan has throws
        /// ArgumentException.
        /// </summary>
        public static void ApplyPowerScheme(string arg, string schemesPath)
        {
            // The argument is matched case-insensitively, so the Id is whatever follows "/set:" in
            // any case.
            string id = arg.Substring(arg.ToLower().IndexOf("/set:") + "/set:".Length);
            Guid schemeId = new Guid(id.Trim());

            PowerTaskCollection localPowerTasks = new PowerTaskCollection(schemesPath);
            foreach (PowerTask localPowerTask in localPowerTasks)
            {
                if (localPowerTask.PowerScheme.Id == schemeId)
                {
                    Logger.LogDebug("Activating PowerPlan:" + localPowerTask.Name + " " + localPowerTask.Id);
                    localPowerTask.ApplyPowerScheme();
                    return;
                }
            }

            throw new ArgumentException(String.Format(ClientStrings.SetArgProcessor_PowerPlanNotFound, schemeId));
        }
    }
}
