/*
 * Fills an IPowerScheme with one of three preset sets of drive, display, hibernate and sleep
 * timeouts, sets its console lock behaviors, and tags it with the preset used. The public
 * ApplyDefaults(BasedOnScheme, IPowerScheme) picks a preset method. Each preset passes its numbers
 * by position to the private overload, then sets BasedOn.
 */
namespace MellaLio
{
    namespace Common
    {
        /// <summary>
        /// Default values for all settings on display and sleep
        /// 
        /// Values in seconds
        /// </summary>
        public class SchemeDefaults
        {
            /// <summary>
            /// The parameter order is Drive, Display, Hibernate, Sleep, with unattended sleep only
            /// on the AC side. The assignments below use a different order, and swapping two uint
            /// arguments still compiles, so the call sites must follow this signature.
            /// </summary>
            private static void ApplyDefaults(
				IPowerScheme scheme,
                        uint ACDrive, uint ACDisplay, uint ACHibernate, uint ACSleep, uint ACSleepUnattended, 
                        uint DCDrive, uint DCDisplay, uint DCHibernate, uint DCSleep,
				ConsoleLockBehavior ACLockConsole, ConsoleLockBehavior DCLockConsole)
            {
				scheme.ACDisplayValue = ACDisplay;
				scheme.ACDriveValue = ACDrive;
				scheme.ACHibernateValue = ACHibernate;
				scheme.ACSleepValue = ACSleep;
				scheme.ACUnattendedSleepValue = ACSleepUnattended;
				scheme.DCDisplayValue = DCDisplay;
				scheme.DCDriveValue = DCDrive;
				scheme.DCHibernateValue = DCHibernate;
				scheme.DCSleepValue = DCSleep;

				scheme.ACLockConsole = ACLockConsole;
				scheme.DCLockConsole = DCLockConsole;
            }

			/// <summary>
			/// Apply balanced power scheme defaults
			/// </summary>
			/// <param name="scheme"></param>
            public static void ApplyBalancedDefaults(IPowerScheme scheme)
            {
                // Mapped by position: AC Drive 0, Display 600, Hibernate 0, Sleep 0, Unattended
                // 120; DC Drive 600, Display 300, Hibernate 1200, Sleep 300.
                ApplyDefaults(
					scheme,
                    0, 600, 0, 0, 120,
                    600, 300, 1200, 300,
					ConsoleLockBehavior.LockTheConsole, ConsoleLockBehavior.LockTheConsole
                    );

                scheme.BasedOn = BasedOnScheme.Balanced;
            }

			/// <summary>
			/// Apply high-performance power scheme defaults
			/// </summary>
			/// <param name="scheme"></param>
            public static void ApplyHighPerformanceDefaults(IPowerScheme scheme)
            {

                ApplyDefaults(
					scheme,
                    1200, 1200, 0, 0, 120,
                    1200, 1200, 0, 3600,
					ConsoleLockBehavior.LockTheConsole, ConsoleLockBehavior.LockTheConsole
                    );

                scheme.BasedOn = BasedOnScheme.HighPerformance;
            }

			/// <summary>
			/// Apply power saver power scheme defaults
			/// </summary>
			/// <param name="scheme"></param>
            public static void ApplyPowerSaverDefaults(IPowerScheme scheme)
            {
                // PowerSaver is the only preset with a nonzero AC sleep value, which is 1200.
                ApplyDefaults(
					scheme,
                    180, 600, 0, 1200, 120,
                    180, 60, 3600, 120,
					ConsoleLockBehavior.LockTheConsole, ConsoleLockBehavior.LockTheConsole
                    );

                scheme.BasedOn = BasedOnScheme.PowerSaver;
            }

			/// <summary>
			/// Apply default power values to a scheme
			/// </summary>
			/// <param name="schemeType"></param>
			/// <param name="scheme"></param>
            public static void ApplyDefaults(BasedOnScheme schemeType, IPowerScheme scheme)
            {
                // Any value other than HighPerformance or PowerSaver falls through to the Balanced
                // preset. That preset then sets BasedOn to Balanced, whatever value was requested.
                if (schemeType == BasedOnScheme.HighPerformance)
                    ApplyHighPerformanceDefaults(scheme);
                else if (schemeType == BasedOnScheme.PowerSaver)
                    ApplyPowerSaverDefaults(scheme);
                else
                    ApplyBalancedDefaults(scheme);
            }
        }
    }
}
