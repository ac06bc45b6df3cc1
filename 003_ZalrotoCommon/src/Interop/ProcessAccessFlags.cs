using System;
namespace Zalroto.Common.Interop
{ 
    [Flags]
    public enum ProcessAccessFlags : uint
    {
        /// CreateThread (0x00000002)
        CreateThread = 0x00000002,

        /// VMOperation (0x00000008)
        VmOperation = 0x00000008,

        /// VMRead (0x00000010)
        VmRead = 0x00000010,

        /// VMWrite (0x00000020)
        VmWrite = 0x00000020,

        /// DupHandle (0x00000040)
        DupHandle = 0x00000040,

        /// CreateProcess (0x000000080)
        CreateProcess = 0x000000080,

        /// SetQuota (0x00000100)
        SetQuota = 0x00000100,

        /// SetInformation (0x00000200)
        SetInformation = 0x00000200,

        /// QueryInformation (0x00000400)
        QueryInformation = 0x00000400,

        /// QueryLimitedInformation (0x00001000)
        QueryLimitedInformation = 0x00001000,

        /// Synch (0x00100000)
        Synchronize = 0x00100000,

        /// Terminate (0x00000001)
        Terminate = 0x00000001,

        /// SuspendResume (0x00000800)
        SuspendResume = 0x00000800,

        /// AllAccess
        /// _STANDARD_RIGHTS_REQUIRED | Synchronize | 0xFFFF
        AllAccess = 0x001FFFFF,
    }
}
