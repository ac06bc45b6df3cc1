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

    public static partial class CfgMgr32Dll
    {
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
        /// CONFIGRET; Ok and CR_SUCCESS are other spellings of Success.
        /// </summary>
        public enum ConfigRet : uint
        {
            Success = 0x00,
            Ok = Success,
            CR_SUCCESS = Success,
            BufferSmall = 0x1A,
            NoSuchValue = 0x25,
        }

        [Flags]
        public enum CmLocateDevnodeFlags : uint
        {
            Normal = 0x0,
            Phantom = 0x1,
        }
    }

    /// <summary>
    /// These are plain values, not flags, so exactly one of them is passed.
    /// </summary>
    public enum CmRegDisposition : uint
    {
        OpenAlways = 0,
        OpenExisting = 1,
    }

    /// <summary>
    /// DEVPROPKEY: the property set GUID and the property id within it, 20 bytes as in devpropdef.h.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DevPropKey
    {
        public Guid fmtid;
        public uint pid;

        public DevPropKey(Guid fmtid, uint pid)
        {
            this.fmtid = fmtid;
            this.pid = pid;
        }
    }

    /// <summary>
    /// DEVPROPTYPE: a base type, with the ARRAY (0x1000) or LIST (0x2000) modifier for Binary and StringList.
    /// </summary>
    public enum DevPropType : uint
    {
        Empty = 0x00,
        Null = 0x01,
        Sbyte = 0x02,
        Byte = 0x03,
        Int16 = 0x04,
        Uint16 = 0x05,
        Int32 = 0x06,
        Uint32 = 0x07,
        Int64 = 0x08,
        Uint64 = 0x09,
        Float = 0x0A,
        Double = 0x0B,
        Decimal = 0x0C,
        Guid = 0x0D,
        Currency = 0x0E,
        Date = 0x0F,
        FileTime = 0x10,
        Boolean = 0x11,
        String = 0x12,
        SecurityDescriptor = 0x13,
        SecurityDescriptorString = 0x14,
        DevPropKey = 0x15,
        DevPropType = 0x16,
        Error = 0x17,
        NtStatus = 0x18,
        StringIndirect = 0x19,
        Binary = 0x1003,
        StringList = 0x2012,
    }

    /// <summary>
    /// CM_DRP_* registry properties (the SPDRP_* value plus one).
    /// </summary>
    public enum CmDrp : uint
    {
        DeviceDesc = 0x01,
        HardwareId = 0x02,
        CompatibleIds = 0x03,
        Service = 0x05,
        Class = 0x08,
        ClassGuid = 0x09,
        Driver = 0x0A,
        ConfigFlags = 0x0B,
        Mfg = 0x0C,
        FriendlyName = 0x0D,
        LocationInformation = 0x0E,
        PhysicalDeviceObjectName = 0x0F,
        Capabilities = 0x10,
        UiNumber = 0x11,
        UpperFilters = 0x12,
        LowerFilters = 0x13,
        BusTypeGuid = 0x14,
        BusNumber = 0x16,
        EnumeratorName = 0x17,
        Security = 0x18,
        SecuritySds = 0x19,
        DevType = 0x1A,
        Exclusive = 0x1B,
        Characteristics = 0x1C,
        Address = 0x1D,
        UiNumberDescFormat = 0x1E,
        DevicePowerData = 0x1F,
        RemovalPolicy = 0x20,
        RemovalPolicyHwDefault = 0x21,
        RemovalPolicyOverride = 0x22,
        InstallState = 0x23,
        LocationPaths = 0x24,
        BaseContainerId = 0x25,
    }

    [Flags]
    public enum CmGdidlFlags : uint
    {
        FilterNone = 0x0,
    }

    [Flags]
    public enum CmGdilFlags : uint
    {
        Present = 0x0,
    }

    [Flags]
    public enum CmGcpkFlags : uint
    {
        None = 0x0,
    }

    [Flags]
    public enum CmReenumerateFlags : uint
    {
        Normal = 0x0,
    }

    [Flags]
    public enum CmDisableFlags : uint
    {
        Polite = 0x0,
    }

    public enum CmProblem : uint
    {
        None = 0x0,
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
