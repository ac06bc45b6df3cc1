/*
 * Declares managed mirrors of native device-configuration and display-enumeration constants, plus
 * a 32-bit device-instance handle, so they cross the interop boundary with their exact numeric
 * values. Every enum is backed by uint, so the values match unsigned native parameters without
 * sign conversion.
 */
using System;
using System.Runtime.InteropServices;

namespace Zalroto.Common.Interop
{
    // http://www.cplusplus.com/forum/windows/126944/

    public enum CmSetup : uint
    {
        /// <summary>
        /// Each Devnode name has a Devinst twin with the same value, so Enum.ToString on a raw
        /// value may report either name; compare by number, not by name.
        /// </summary>
        DevnodeReady = 0x0,
        DevinstReady = 0x0,
        Download = 0x1,
        WriteLogConfs = 0x2,
        PropChange = 0x3,
        DevnodeReset = 0x4,
        DevinstReset = 0x4,
        DevnodeConfig = 0x5,
        DevinstConfig = 0x5,
        DevnodeConfigClass = 0x6,
        DevinstConfigClass = 0x6,
        DevnodeConfigExtensions = 0x7,
        DevinstConfigExtensions = 0x7,
        DevnodeConfigReset = 0x8,
        DevinstConfigReset = 0x8,
    }

    /// <summary>
    /// Bits combine with OR; test one bit with (status &amp; CmStatusFlags.Started) != 0. The uint
    /// base is required because BootLogProb sets the top bit, 0x80000000, which does not fit in
    /// int.
    /// </summary>
    [Flags]
    public enum CmStatusFlags : uint
    {
        /// <summary>
        /// Zero means no bits are set, so status.HasFlag(None) is always true and tells nothing.
        /// </summary>
        None = 0x00000000,
        RootEnumerated = 0x00000001, // Was enumerated by ROOT
        DriverLoaded = 0x00000002, // Has Register_Device_Driver
        EnumLoaded = 0x00000004, // Has Register_Enumerator
        Started = 0x00000008, // Is currently configured
        Manual = 0x00000010, //Manually installed
        NeedToEnum = 0x00000020, // May need reenumeration
        DriverBlocked = 0x00000040, // Reinitialize_Device() will fail
        HardwareEnum = 0x00000080, // Enum generates hardware ID
        NeedRestart = 0x00000100, // CONFIGFLAG_NEEDS_RESTART is set
        ChildWithInvalidId = 0x00000200, // Has a child with a _Invalid ID_
        HasProblem = 0x00000400, // Need device installer
        Filtered = 0x00000800, // Is filtered
        LegacyDriver = 0x00001000, // Is a legacy driver
        Disableable = 0x00002000, // Is disableable
        Removable = 0x00004000, // Is removable
        PrivateProblem = 0x00008000, // Has a private problem
        QueryRemovePending = 0x00010000, // Device queued for removal
        QueryRemoveActive = 0x00020000, // Device is in the removal process
        WillBeRemoved = 0x00040000, // Device is about to be removed
        NotFirstTimee = 0x00080000, // Device did not enumerate first time
        StopFreeRes = 0x00100000, // Free some resource
        RebalCandidate = 0x00200000, // May need rebalancing
        BadPartial = 0x00400000, // Log conf partial tags have errors
        NtEnumerator = 0x00800000, // Is an NT enumerator
        NtDriver = 0x01000000, // Is an NT driver
        DeviceDisconnected = 0x02000000, // Indicates failed add for future removal
        ArmWakeup = 0x04000000, // Can be used as an arm wakeup device
        ApmEnumerator = 0x08000000, // APM aware enumerator
        ApmDriver = 0x10000000, // APM aware driver
        SilentInstall = 0x20000000, // Silent install
        NoShowInDm = 0x40000000, // No show in device manager
        BootLogProb = 0x80000000, // Had a problem during preassignment of boot log conf
    }

    /// <summary>
    /// Sequential layout with one UInt32 field keeps the struct four bytes, so it marshals as a
    /// single 32-bit value.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DEVINST
    {
        public UInt32 handle;
    }

    /// <summary>
    /// These are plain values, not flags, so exactly one of them is passed.
    /// </summary>
    public enum CmRegDisposition : uint
    {
        OpenAlways = 0,
        OpenExisting = 1,
    }

    public enum Edd : uint
    {
        None = 0x0,
        GetDeviceInterfaceName = 0x1,
    }

    /// <summary>
    /// No member uses bit 0x1, so RawMode | RotatedMode gives 0x6.
    /// </summary>
    [Flags]
    public enum EdsFlags : uint
    {
        None = 0x00000000,
        RawMode = 0x00000002,
        RotatedMode = 0x00000004,
    }
}
