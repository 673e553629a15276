/*
 * Shared layer over an OS-specific power adapter. Subclasses supply the raw operations:
 * enumerating, applying, writing and deleting schemes, and finding the OS defaults. This class
 * wraps them with two rules: built-in schemes are never written or deleted, and an active scheme
 * is swapped out before it is deleted. Default lookups prefer balanced, then performance, then
 * saver. CullOrphanedPlans lists the OS schemes, picks those marked as created by this software
 * that no valid plan links to, and removes them through DeletePowerScheme.
 */
using System;
using System.Collections.Generic;

namespace MellaLio
{
    public abstract class PowerAdapterBase : IOSPowerAdapter
    {
        public abstract void ApplyPowerScheme(PowerTask scheme);
        protected abstract void OSSavePowerScheme(PowerTask pt);
        protected abstract void OSDeletePowerScheme(PowerTask pt);
        public abstract List<PowerTask> GetLocalSchemes();
        public abstract PowerTask GetDefaultSaverScheme();
        public abstract PowerTask GetDefaultPerformanceScheme();
        public abstract PowerTask GetDefaultBalancedScheme();
        public abstract String GetCurrentPowerPlan();

        /// <summary>
        /// Built-in schemes are skipped without error, so callers can pass any task.
        /// </summary>
        public void SavePowerScheme(PowerTask pt)
        {
            if (!pt.PowerScheme.IsBuiltIn)
            {
                OSSavePowerScheme(pt);
            }
        }

        public void DeletePowerScheme(PowerTask pt)
        {
            // Built-in schemes, and schemes whose OSSchemeId reports IsNew, are left untouched.
            if (!(pt.PowerScheme.IsBuiltIn || pt.OSSchemeId.IsNew))
            {

                try
                {
                    this.OSDeletePowerScheme(pt);
                }
                catch (CannotDeleteActiveSchemeException cdase)
                {

                    Logger.LogDebug("Cannot delete " + pt.Name + " because it is currently active.  Attempting to set default OS schemes as active");

                    // Recovery switches to the first default found, in the order balanced,
                    // performance, saver, and then retries once. If the retry fails, its exception
                    // reaches the caller.
                    PowerTask defaultScheme = GetDefaultBalancedScheme();
                    if (defaultScheme == null) defaultScheme = GetDefaultPerformanceScheme();
                    if (defaultScheme == null) defaultScheme = GetDefaultSaverScheme();

                    if (defaultScheme == null)
                    {
                        Logger.LogDebug("No default OS schemes could be found to set active - cannot delete " + pt.Name);
                        // When no default exists, nothing has been applied, and the original
                        // exception is rethrown.
                        throw cdase;
                    }

                    Logger.LogDebug("Setting " + defaultScheme.Name + " as active scheme");

                    this.ApplyPowerScheme(defaultScheme);
                    //try deleting again.
                    this.OSDeletePowerScheme(pt);
                }

            }
        }

        public PowerTask GetAnyDefaultPowerScheme()
        {
            PowerTask defaultScheme = GetDefaultBalancedScheme();
            if (defaultScheme == null) defaultScheme = GetDefaultPerformanceScheme();
            if (defaultScheme == null) defaultScheme = GetDefaultSaverScheme();
            return defaultScheme;
        }

        /// <summary>
        /// Deletes OS plans whose description contains "MellaLio" but that link to none of
        /// validPlans; plans without that marker are never touched.
        /// </summary>
        public void CullOrphanedPlans(List<PowerTask> validPlans)
        {
            List<OSSchemeId> planids = new List<OSSchemeId>();
            foreach (PowerTask pt in validPlans)
            {
                planids.Add(pt.OSSchemeId);
            }

            List<PowerTask> os = GetLocalSchemes();
            List<PowerTask> plansToBeDeleted = new List<PowerTask>();
            foreach (PowerTask pt in os)
            {
                bool matchFound = false;
                if (pt.PowerScheme.Description.Contains("MellaLio")) //  an os power plan that was created by this software 
                {
                    foreach (PowerTask validPlan in validPlans)
                    {
                        if (OSProvider.ArePowerTasksLinked(validPlan, pt))
                        {
                            matchFound = true;
                            break;
                        }
                    }
                    if (!matchFound)
                    {
                        Logger.LogDebug("Culling orphaned PowerTask:" + pt.Name);
                        plansToBeDeleted.Add(pt);
                    }
                }
            }

            // Deletion waits for a second pass because XPPowerAdapter's delete calls
            // GetLocalSchemes, which clears and refills the very list that os refers to. Deleting
            // inside the first loop would change that list mid-enumeration.
            foreach (PowerTask pt in plansToBeDeleted)
            {
                DeletePowerScheme(pt);
            }


        }
    }


}
