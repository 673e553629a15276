/*
 * Declares the managed side of the power-scheme functions in powrprof.dll and the native
 * structures they read and write. Callers enumerate schemes through a callback that receives each
 * scheme's POWER_POLICY, write or delete a scheme by index, switch the active scheme, and read and
 * write the GLOBAL_POWER_POLICY shared by all schemes. The structures use sequential layout with
 * explicit marshalling of one-byte booleans and inline arrays, because field order and sizes must
 * match the native definitions byte for byte; reordering, adding or widening any field shifts
 * everything after it.
 */
using System;
using System.Runtime.InteropServices;

namespace MellaLio
{
    /// <summary>
    /// P/Invoke declarations of the power-profile API (powrprof.dll) that XPPowerAdapter calls.
    /// Each call returns false when it fails.
    /// </summary>
    public static class PwrProf
    {
        /// <summary>
        /// Called by EnumPwrSchemes once per scheme; returning false stops the enumeration.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public delegate bool PwrSchemesEnumProc(UInt32 uiIndex, UInt32 dwName, [MarshalAs(UnmanagedType.LPWStr)] String sName, UInt32 dwDesc,
            [MarshalAs(UnmanagedType.LPWStr)] String sDesc, ref POWER_POLICY pp, Int32 lParam);

        /// <summary>
        /// The delegate is used only for the length of this synchronous call, so a local delegate
        /// is enough; lParam is handed unchanged to every callback.
        /// </summary>
        [DllImport("powrprof.dll")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool EnumPwrSchemes(PwrSchemesEnumProc lpfnPwrSchemesEnumProc, Int32 lParam);

        /// <summary>
        /// Replaces the scheme at puiID, or creates it when no scheme has that index.
        /// </summary>
        [DllImport("powrprof.dll")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool WritePwrScheme(ref UInt32 puiID, [MarshalAs(UnmanagedType.LPWStr)] String lpszName,
            [MarshalAs(UnmanagedType.LPWStr)] String lpszDescription, ref POWER_POLICY lpScheme);

        /// <summary>
        /// Takes the scheme's index, not its name.
        /// </summary>
        [DllImport("powrprof.dll")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool DeletePwrScheme(UInt32 uiIndex);

        /// <summary>
        /// The two policy pointers may be IntPtr.Zero, which leaves the stored policies as they are.
        /// </summary>
        [DllImport("powrprof.dll")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool SetActivePwrScheme(UInt32 uiID, IntPtr lpGlobalPowerPolicy, IntPtr lpPowerPolicy);

        /// <summary>
        /// Fills puiID with the index of the active scheme; the value passed in is overwritten on
        /// success.
        /// </summary>
        [DllImport("powrprof.dll")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool GetActivePwrScheme(ref UInt32 puiID);

        /// <summary>
        /// With out, the marshaller creates the struct and fills its inline arrays, so the caller
        /// allocates nothing.
        /// </summary>
        [DllImport("powrprof.dll")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool ReadGlobalPwrPolicy(out GLOBAL_POWER_POLICY pGlobalPowerPolicy);

        /// <summary>
        /// Every field is written back, so the struct should come from ReadGlobalPwrPolicy with
        /// only the wanted fields changed; a zero-filled struct would overwrite all the other
        /// settings.
        /// </summary>
        [DllImport("powrprof.dll")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool WriteGlobalPwrPolicy(ref GLOBAL_POWER_POLICY pGlobalPowerPolicy);
    }

    #region Win32 structures and enumerations

    /// <summary>
    /// Only the members used are declared, with their native numbers; any member added must take
    /// its native value, not the next free number.
    /// </summary>
    public enum SYSTEM_POWER_STATE
    {
        PowerSystemSleeping1 = 2,
        PowerSystemSleeping3 = 4
    }

    /// <summary>
    /// PowerActionSleep likewise carries its native number, since the value is marshalled as is.
    /// </summary>
    public enum POWER_ACTION
    {
        PowerActionSleep = 2
    }

    /// <summary>
    /// Bits of GLOBAL_USER_POWER_POLICY.GlobalFlags.
    /// </summary>
    [Flags]
    public enum GlobalPowerPolicyFlags : uint
    {
        /// <summary>
        /// GlobalFlags is a plain UInt32, so cast this flag to test or set its bit there.
        /// </summary>
        EnablePasswordAtLogon = 0x04
    }

    /// <summary>
    /// Embedded by value in several structures below, so its size affects all their offsets.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct POWER_ACTION_POLICY
    {
        public POWER_ACTION Action;
        public UInt32 Flags;
        public UInt32 EventCode;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct USER_POWER_POLICY
    {
        public UInt32 Revision;
        public POWER_ACTION_POLICY IdleAc;
        public POWER_ACTION_POLICY IdleDc;
        public UInt32 IdleTimeoutAc;
        public UInt32 IdleTimeoutDc;
        public byte IdleSensitivityAc;
        public byte IdleSensitivityDc;
        public byte ThrottlePolicyAc;
        public byte ThrottlePolicyDc;
        public SYSTEM_POWER_STATE MaxSleepAc;
        public SYSTEM_POWER_STATE MaxSleepDc;
        /// <summary>
        /// Inline array of two values; the size constant is part of the layout.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public UInt32[] Reserved;
        public UInt32 VideoTimeoutAc;
        public UInt32 VideoTimeoutDc;
        public UInt32 SpindownTimeoutAc;
        public UInt32 SpindownTimeoutDc;
        /// <summary>
        /// One byte as in the native BOOLEAN; default bool marshalling uses four bytes and would
        /// shift the fields after it.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public bool OptimizeForPowerAc;
        [MarshalAs(UnmanagedType.U1)]
        public bool OptimizeForPowerDc;
        public byte FanThrottleToleranceAc;
        public byte FanThrottleToleranceDc;
        public byte ForcedThrottleAc;
        public byte ForcedThrottleDc;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct MACHINE_POWER_POLICY
    {
        public UInt32 Revision;
        public SYSTEM_POWER_STATE MinSleepAc;
        public SYSTEM_POWER_STATE MinSleepDc;
        public SYSTEM_POWER_STATE ReducedLatencySleepAc;
        public SYSTEM_POWER_STATE ReducedLatencySleepDc;
        public UInt32 DozeTimeoutAc;
        public UInt32 DozeTimeoutDc;
        public UInt32 DozeS4TimeoutAc;
        public UInt32 DozeS4TimeoutDc;
        public byte MinThrottleAc;
        public byte MinThrottleDc;
        /// <summary>
        /// Padding bytes that keep the following POWER_ACTION_POLICY at its native offset.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] pad1;
        public POWER_ACTION_POLICY OverThrottledAc;
        public POWER_ACTION_POLICY OverThrottledDc;
    }

    /// <summary>
    /// The policy of one power scheme: the user part and the machine part.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct POWER_POLICY
    {
        /// <summary>
        /// The user part comes first, matching the native order.
        /// </summary>
        public USER_POWER_POLICY user;
        public MACHINE_POWER_POLICY mach;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct SYSTEM_POWER_LEVEL
    {
        /// <summary>
        /// A one-byte boolean and three spare bytes together fill the four bytes before
        /// BatteryLevel.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public bool Enable;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] Spare;
        public UInt32 BatteryLevel;
        public POWER_ACTION_POLICY PowerPolicy;
        public SYSTEM_POWER_STATE MinSystemState;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct GLOBAL_USER_POWER_POLICY
    {
        public UInt32 Revision;
        public POWER_ACTION_POLICY PowerButtonAc;
        public POWER_ACTION_POLICY PowerButtonDc;
        public POWER_ACTION_POLICY SleepButtonAc;
        public POWER_ACTION_POLICY SleepButtonDc;
        public POWER_ACTION_POLICY LidCloseAc;
        public POWER_ACTION_POLICY LidCloseDc;
        /// <summary>
        /// Four discharge levels held inline.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public SYSTEM_POWER_LEVEL[] DischargePolicy;
        public UInt32 GlobalFlags;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct GLOBAL_MACHINE_POWER_POLICY
    {
        public UInt32 Revision;
        public SYSTEM_POWER_STATE LidOpenWakeAc;
        public SYSTEM_POWER_STATE LidOpenWakeDc;
        public UInt32 BroadcastCapacityResolution;
    }

    /// <summary>
    /// The power policy shared by all schemes: the user part and the machine part.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GLOBAL_POWER_POLICY
    {
        public GLOBAL_USER_POWER_POLICY user;
        public GLOBAL_MACHINE_POWER_POLICY mach;
    }

    #endregion
}
