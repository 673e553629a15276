/*
 * Implements the power adapter over the older Windows power-scheme API wrapped by PwrProf, where
 * schemes are addressed by integer index. GetLocalSchemes enumerates every scheme through the
 * PwrSchemes callback, which fills the shared localSchemes list and localPolicies map; saving and
 * deleting call it first and then read those collections. A scheme saved here carries the task Id
 * followed by "(MellaLio)" in its description, which is how later saves and deletes find it. A new
 * scheme takes the lowest free index and starts from one of three policy templates, and then the
 * task's eight AC/DC timeouts are copied in.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


namespace MellaLio
{
    public class XPPowerAdapter : PowerAdapterBase, IOSPowerAdapter
    {

        //constants
        private const string PowerSaverDefaultSchemeName = "max battery";
        private const string HighPerformanceDefaultSchemeName = "home/office desk";
        private const string BalancedDefaultSchemeName = "home/office desk";


        /// <summary>
        /// Holds the result of the last enumeration. Each GetLocalSchemes call clears and refills
        /// it and returns it by reference, so a list obtained earlier changes when another method
        /// enumerates again.
        /// </summary>
        private List<PowerTask> localSchemes = new List<PowerTask>();
        /// <summary>
        /// Holds the raw policy for each scheme index from the same enumeration, so an update can
        /// start from the scheme's current OS settings.
        /// </summary>
        private Dictionary<Int32, POWER_POLICY> localPolicies = new Dictionary<Int32, POWER_POLICY>();

        /// <summary>
        /// If an enumerated scheme's description contains the task Id, its index and policy are
        /// reused; otherwise a new scheme is made at a free index from the BasedOn template. Either
        /// way, the timeouts and the console-lock flag are applied before writing.
        /// </summary>
        protected override void OSSavePowerScheme(PowerTask pt)
        {
            POWER_POLICY policy = new POWER_POLICY();

            List<PowerTask> localSchemes = GetLocalSchemes();
            PowerTask localScheme = null;

            Logger.LogDebug("Saving Power Plan:" + pt.Name + " " + pt.Id);
            Logger.LogDebug("Finding existing power scheme:"
                + pt.OSSchemeId.OSSchemeIndex + " Total Scheme count: "
                + localSchemes.Count);

            foreach (PowerTask local in localSchemes)
            {
                // Saved schemes are matched by the task Id held in their description, which also
                // carries "(MellaLio)" and lets CullOrphanedPlans find them.
                if (local.PowerScheme.Description.Contains(pt.Id.ToString()))
                {
                    localScheme = local;
                    // This lookup relies on GetLocalSchemes having just refilled localPolicies
                    // with the same indexes as localSchemes.
                    policy = localPolicies[localScheme.OSSchemeId.OSSchemeIndex];

                    // The task takes the existing index, so the write below overwrites that scheme
                    // instead of adding another.
                    pt.OSSchemeId.OSSchemeIndex = localScheme.OSSchemeId.OSSchemeIndex;
                    break;
                }
            }
            if (localScheme == null)
            {

                pt.OSSchemeId.OSSchemeIndex = this.findOpenIndex(localSchemes);
                Logger.LogDebug("No local scheme found.  Creating new one at " + pt.OSSchemeId.OSSchemeIndex);
                // A BasedOn value outside these three cases leaves policy as the default
                // POWER_POLICY created at the top of the method, with only the timeouts below
                // filled in.
                switch (pt.PowerScheme.BasedOn)
                {
                    case BasedOnScheme.HighPerformance:
                        policy = CreateDefaultHighPerformancePolicy();
                        break;
                    case BasedOnScheme.Balanced:
                        policy = CreateDefaultBalancedPolicy();
                        break;
                    case BasedOnScheme.PowerSaver:
                        policy = CreateDefaultPowerSaverPolicy();
                        break;
                }
            }

            policy.user.VideoTimeoutAc = pt.PowerScheme.ACDisplayValue;
            policy.user.SpindownTimeoutAc = pt.PowerScheme.ACDriveValue;
            policy.mach.DozeS4TimeoutAc = pt.PowerScheme.ACHibernateValue;
            policy.user.IdleTimeoutAc = pt.PowerScheme.ACSleepValue;
            policy.user.VideoTimeoutDc = pt.PowerScheme.DCDisplayValue;
            policy.user.SpindownTimeoutDc = pt.PowerScheme.DCDriveValue;
            policy.mach.DozeS4TimeoutDc = pt.PowerScheme.DCHibernateValue;
            policy.user.IdleTimeoutDc = pt.PowerScheme.DCSleepValue;

            uint idx = (uint)pt.OSSchemeId.OSSchemeIndex;
            // The description is the task Id, a space, then "(MellaLio)". Both the Id lookups in
            // this class and the marker test in CullOrphanedPlans depend on this format.
            String description = pt.Id.ToString() + " (MellaLio)";

            // The lock-on-resume choice lives in the global policy, not in the scheme, so every
            // save rewrites it and the last saved task's setting is the one that stays.
            GLOBAL_POWER_POLICY globalPolicy = new GLOBAL_POWER_POLICY();
            PwrProf.ReadGlobalPwrPolicy(out globalPolicy);           
            GlobalPowerPolicyFlags flags = (GlobalPowerPolicyFlags)globalPolicy.user.GlobalFlags;

            // The flag is set only when missing and, in the else branch, removed by XOR only when
            // present, so the XOR always clears it.
            if (pt.PowerScheme.ACLockConsole == ConsoleLockBehavior.LockTheConsole)
            {
                if ((flags & GlobalPowerPolicyFlags.EnablePasswordAtLogon) != GlobalPowerPolicyFlags.EnablePasswordAtLogon)
                   globalPolicy.user.GlobalFlags = (UInt32)(flags | GlobalPowerPolicyFlags.EnablePasswordAtLogon);

            }
            else
            {
                if ((flags & GlobalPowerPolicyFlags.EnablePasswordAtLogon) == GlobalPowerPolicyFlags.EnablePasswordAtLogon)
                    globalPolicy.user.GlobalFlags = (UInt32)(flags ^ GlobalPowerPolicyFlags.EnablePasswordAtLogon);

            }

            Logger.LogDebug("global flags" + globalPolicy.user.GlobalFlags);
            PwrProf.WriteGlobalPwrPolicy(ref globalPolicy);

            PwrProf.WritePwrScheme(ref idx, pt.PowerScheme.Name, description, ref policy);


        }

        /// <summary>
        /// Finds the lowest unused index. It takes the highest index, scans 0 up to it for a gap,
        /// and falls back to highest plus one. For example, indexes 0,1,3 give 2; 0,1,2 give 3; an
        /// empty list gives 0.
        /// </summary>
        private Int32 findOpenIndex(List<PowerTask> schemes)
        {
            Int32 index = 0;
            foreach (PowerTask pt in schemes)
            {
                if (pt.OSSchemeId.OSSchemeIndex > index)
                    index = pt.OSSchemeId.OSSchemeIndex;
            }

            index++;
            for (int i = 0; i < index; i++)
            {
                bool match = false;
                foreach (PowerTask pt in schemes)
                {
                    if (pt.OSSchemeId.OSSchemeIndex == i)
                        match = true;
                }
                if (!match) return i;
            }
            return index;
        }

        /// <summary>
        /// Throws CannotDeleteActiveSchemeException when the target is active, so DeletePowerScheme
        /// can switch to a default and retry.
        /// </summary>
        protected override void OSDeletePowerScheme(PowerTask pt)
        {
            List<PowerTask> localSchemes = GetLocalSchemes();
            PowerTask localScheme = null;

            Logger.LogDebug("Deleting Power Scheme:" + pt.Name + " " + pt.Id);

            // The active scheme is refused here, by the index that is deleted; DeletePowerScheme
            // catches this and switches schemes first.
            if (pt.Id == new Guid() && GetActiveScheme() == pt.OSSchemeId.OSSchemeIndex)
                throw new CannotDeleteActiveSchemeException();

            // When Id equals new Guid(), the task's own index is deleted directly; otherwise the
            // index is found through the Id in a description.
            if (pt.Id == new Guid())
            {

                Logger.LogDebug("Deleting PowerScheme by index:" + pt.OSSchemeId.OSSchemeIndex);
                PwrProf.DeletePwrScheme((uint)pt.OSSchemeId.OSSchemeIndex);
            }
            else
            {

                Logger.LogDebug("Finding existing power scheme by Guid(Description):"
               + pt.OSSchemeId.OSSchemeIndex + " Total Scheme count: "
               + localSchemes.Count);

                foreach (PowerTask local in localSchemes)
                {
                    if (local.PowerScheme.Description.Contains(pt.Id.ToString()))
                    {
                        localScheme = local;
                        break;
                    }
                }
                // When no description matches, LocalSchemeNotFoundException passes through
                // DeletePowerScheme, which catches only the active-scheme exception.
                if (localScheme == null)
                    throw new LocalSchemeNotFoundException();
                // In this branch, the active check compares the index found by description; pt's
                // own index is not consulted.
                if (GetActiveScheme() == localScheme.OSSchemeId.OSSchemeIndex)
                    throw new CannotDeleteActiveSchemeException();

                PwrProf.DeletePwrScheme((uint)localScheme.OSSchemeId.OSSchemeIndex);


            }

        }

        /// <summary>
        /// Activates by index alone, so the task's OSSchemeIndex must already be the OS index, as
        /// set by enumeration or by a save.
        /// </summary>
        public override void ApplyPowerScheme(PowerTask scheme)
        {
            PwrProf.SetActivePwrScheme((uint)scheme.OSSchemeId.OSSchemeIndex, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// Each default lookup re-enumerates and returns the first scheme whose lower-cased,
        /// trimmed name equals the constant, or null if none matches. DeletePowerScheme and
        /// GetAnyDefaultPowerScheme chain these lookups.
        /// </summary>
        public override PowerTask GetDefaultPerformanceScheme()
        {
            foreach (PowerTask pt in GetLocalSchemes())
            {
                if (pt.PowerScheme.Name.ToLower().Trim() == HighPerformanceDefaultSchemeName)
                {
                    return pt;
                }
            }

            return null;
        }

        public override PowerTask GetDefaultSaverScheme()
        {

            foreach (PowerTask pt in GetLocalSchemes())
            {
                if (pt.PowerScheme.Name.ToLower().Trim() == PowerSaverDefaultSchemeName)
                {
                    return pt;
                }
            }

            return null;
        }

        public override PowerTask GetDefaultBalancedScheme()
        {

            foreach (PowerTask pt in GetLocalSchemes())
            {
                if (pt.PowerScheme.Name.ToLower().Trim() == BalancedDefaultSchemeName)
                {
                    return pt;
                }
            }

            return null;
        }

        /// <summary>
        /// Keys schemes by OS index; Dictionary.Add throws ArgumentException if two tasks share an
        /// index.
        /// </summary>
        public Dictionary<Int32, PowerTask> ToIndexedList(List<PowerTask> pts)
        {
            Dictionary<Int32, PowerTask> retval = new Dictionary<Int32, PowerTask>();
            foreach (PowerTask pt in pts)
            {
                retval.Add(pt.OSSchemeId.OSSchemeIndex, pt);
            }
            return retval;
        }

        /// <summary>
        /// EnumPwrSchemes invokes the callback during the call, so the list is complete when it is
        /// returned.
        /// </summary>
        public override List<PowerTask> GetLocalSchemes()
        {
            //reset because callback will add new values.
            localSchemes.Clear();
            localPolicies.Clear();

            PwrProf.PwrSchemesEnumProc enumNames = new PwrProf.PwrSchemesEnumProc(this.PwrSchemes);

            PwrProf.EnumPwrSchemes(enumNames, 0);

            return localSchemes;
        }



        /// <summary>
        /// Called once per OS scheme. It converts the scheme's name, description, index and policy
        /// into a new PowerTask, records both, and returns true so enumeration continues.
        /// </summary>
        public bool PwrSchemes(UInt32 uiIndex, UInt32 dwName, [MarshalAs(UnmanagedType.LPWStr)] String sName, UInt32 dwDesc,
            [MarshalAs(UnmanagedType.LPWStr)] String sDesc, ref POWER_POLICY pp, Int32 lParam)
        {
            PowerTask task = new PowerTask();
            MellaLioSchemeValues(task, pp, sName, sDesc, uiIndex);

            localSchemes.Add(task);
            localPolicies.Add((Int32)uiIndex, pp);

            return true; //continue iterating
        }

        /// <summary>
        /// The name of the currently applied power plan.  If this information cannot be obtained,
        /// returns "unknown".
        /// </summary>
        /// <returns></returns>
        public override String GetCurrentPowerPlan()
        {
            try
            {
                // Any failure, such as the active index missing from the enumerated schemes
                // (KeyNotFoundException), lands in the catch and yields "unknown".
                return this.ToIndexedList(this.GetLocalSchemes())[this.GetActiveScheme()].Name;
            }
            catch (Exception)
            {
                return "unknown";
            }
        }

        private Int32 GetActiveScheme()
        {
            UInt32 retval = 0;
            PwrProf.GetActivePwrScheme(ref retval);
            return (Int32)retval;
        }



        /// <summary>
        /// Copies an OS scheme into a task: name, description, index and the eight timeouts for
        /// display, drive spindown, hibernate and sleep, each for AC and DC.
        /// </summary>
        public static void MellaLioSchemeValues(PowerTask task, POWER_POLICY source, String name, String description, UInt32 index)
        {
            task.PowerScheme.Name = name;
            task.PowerScheme.Description = description;
            task.OSSchemeId.OSSchemeIndex = (Int32)index;
            task.PowerScheme.ACDisplayValue = source.user.VideoTimeoutAc;
            task.PowerScheme.ACDriveValue = source.user.SpindownTimeoutAc;
            task.PowerScheme.ACHibernateValue = source.mach.DozeS4TimeoutAc;
            task.PowerScheme.ACSleepValue = source.user.IdleTimeoutAc;

            task.PowerScheme.DCDisplayValue = source.user.VideoTimeoutDc;
            task.PowerScheme.DCDriveValue = source.user.SpindownTimeoutDc;
            task.PowerScheme.DCHibernateValue = source.mach.DozeS4TimeoutDc;
            task.PowerScheme.DCSleepValue = source.user.IdleTimeoutDc;
        }

        /// <summary>
        /// Mirrors MellaLioSchemeValues for the timeouts only: it assigns the task's eight values
        /// to the matching fields of the policy parameter and logs the AC sleep value.
        /// </summary>
        public static void MellaLioPolicyValues(POWER_POLICY policy, PowerTask source)
        {
            Logger.LogDebug("MellaLioPolicyValues");
            policy.user.VideoTimeoutAc = source.PowerScheme.ACDisplayValue;
            policy.user.SpindownTimeoutAc = source.PowerScheme.ACDriveValue;
            policy.mach.DozeS4TimeoutAc = source.PowerScheme.ACHibernateValue;
            policy.user.IdleTimeoutAc = source.PowerScheme.ACSleepValue;
            Logger.LogDebug(policy.user.IdleTimeoutAc + " sleep timeout");

            policy.user.VideoTimeoutDc = source.PowerScheme.DCDisplayValue;
            policy.user.SpindownTimeoutDc = source.PowerScheme.DCDriveValue;
            policy.mach.DozeS4TimeoutDc = source.PowerScheme.DCHibernateValue;
            policy.user.IdleTimeoutDc = source.PowerScheme.DCSleepValue;

        }


        /// <summary>
        /// These templates seed new schemes; the high-performance and balanced ones differ only in
        /// ThrottlePolicyAc (0 against 3). Timeouts are in seconds, so a DozeS4TimeoutDc of 900
        /// hibernates after 15 minutes on battery.
        /// </summary>
        private POWER_POLICY CreateDefaultHighPerformancePolicy()
        {
            POWER_POLICY pol = CreateBasePowerPolicy();
            pol.mach.DozeS4TimeoutAc = 0;
            pol.mach.DozeS4TimeoutDc = 900;
            pol.user.FanThrottleToleranceDc = 80;
            pol.user.IdleDc.Flags = 0;
            pol.user.IdleTimeoutAc = 0;
            pol.user.IdleTimeoutDc = 300;
            pol.user.SpindownTimeoutDc = 600;
            pol.user.ThrottlePolicyAc = 0;
            pol.user.ThrottlePolicyDc = 3;
            pol.user.VideoTimeoutAc = 600;
            pol.user.VideoTimeoutDc = 300;
            return pol;
        }

        private POWER_POLICY CreateDefaultBalancedPolicy()
        {
            POWER_POLICY pol = CreateBasePowerPolicy();
            pol.mach.DozeS4TimeoutAc = 0;
            pol.mach.DozeS4TimeoutDc = 900;
            pol.user.FanThrottleToleranceDc = 80;
            pol.user.IdleDc.Flags = 0;
            pol.user.IdleTimeoutAc = 0;
            pol.user.IdleTimeoutDc = 300;
            pol.user.SpindownTimeoutDc = 600;
            pol.user.ThrottlePolicyAc = 3;
            pol.user.ThrottlePolicyDc = 3;
            pol.user.VideoTimeoutAc = 600;
            pol.user.VideoTimeoutDc = 300;
            return pol;
        }

        /// <summary>
        /// Power saver uses shorter battery timeouts, such as display off after 60 seconds and
        /// sleep after 120, and sets non-zero hibernate delays for both AC and DC.
        /// </summary>
        private POWER_POLICY CreateDefaultPowerSaverPolicy()
        {
            POWER_POLICY pol = CreateBasePowerPolicy();
            pol.mach.DozeS4TimeoutAc = 1500;
            pol.mach.DozeS4TimeoutDc = 3480;
            pol.user.FanThrottleToleranceDc = 50;
            pol.user.IdleDc.Flags = 5;
            pol.user.IdleTimeoutAc = 1200;
            pol.user.IdleTimeoutDc = 120;
            pol.user.SpindownTimeoutDc = 180;
            pol.user.ThrottlePolicyAc = 3;
            pol.user.ThrottlePolicyDc = 2;
            pol.user.VideoTimeoutAc = 900;
            pol.user.VideoTimeoutDc = 60;
            return pol;
        }


        /// <summary>
        /// Holds the fields shared by all three templates. Each template then overwrites what it
        /// sets, including IdleDc.Flags, which is 0 here and set again per template.
        /// </summary>
        private POWER_POLICY CreateBasePowerPolicy()
        {
            POWER_POLICY policy = new POWER_POLICY();
            policy.mach.DozeTimeoutAc = 0;
            policy.mach.DozeTimeoutDc = 0;
            policy.mach.MinSleepAc = SYSTEM_POWER_STATE.PowerSystemSleeping1;
            policy.mach.MinSleepDc = SYSTEM_POWER_STATE.PowerSystemSleeping3;
            policy.mach.MinThrottleAc = 0;
            policy.mach.MinThrottleDc = 0;
            policy.mach.OverThrottledAc.Action = POWER_ACTION.PowerActionSleep;
            policy.mach.OverThrottledAc.EventCode = 0;
            policy.mach.OverThrottledAc.Flags = 0xC0000004;
            policy.mach.OverThrottledDc.Action = POWER_ACTION.PowerActionSleep;
            policy.mach.OverThrottledDc.EventCode = 0;
            policy.mach.OverThrottledDc.Flags = 0xC0000004;
            policy.mach.ReducedLatencySleepAc = SYSTEM_POWER_STATE.PowerSystemSleeping1;
            policy.mach.ReducedLatencySleepDc = SYSTEM_POWER_STATE.PowerSystemSleeping1;
            policy.mach.Revision = 1;
            policy.user.FanThrottleToleranceAc = 100;
            policy.user.ForcedThrottleAc = 100;
            policy.user.ForcedThrottleDc = 100;
            policy.user.IdleAc.Action = POWER_ACTION.PowerActionSleep;
            policy.user.IdleAc.EventCode = 0;
            policy.user.IdleAc.Flags = 0x1;
            policy.user.IdleDc.Action = POWER_ACTION.PowerActionSleep;
            policy.user.IdleDc.EventCode = 0;
            policy.user.IdleDc.Flags = 0;
            policy.user.IdleSensitivityAc = 50;
            policy.user.IdleSensitivityDc = 50;
            policy.user.MaxSleepAc = SYSTEM_POWER_STATE.PowerSystemSleeping3;
            policy.user.MaxSleepDc = SYSTEM_POWER_STATE.PowerSystemSleeping3;
            policy.user.OptimizeForPowerAc = true;
            policy.user.OptimizeForPowerDc = true;
            policy.user.Revision = 1;
            policy.user.SpindownTimeoutAc = 0;
            return policy;
        }


    }
}
