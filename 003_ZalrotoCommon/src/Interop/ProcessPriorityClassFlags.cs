/*
 * Defines process creation flags, priority classes among them, as single bits of a uint so callers
 * can OR several into one creation-flags value.
 */
using System;

namespace Zalroto.Common.Interop
{
    /// <summary>
    /// Each member is a distinct single bit, so combinations stay decodable; for example
    /// CreateSuspended | CreateNoWindow gives 0x00000004 | 0x08000000 = 0x08000004.
    /// </summary>
    [Flags]
    public enum ProcessPriorityClassFlags : uint
    {
        DebugProcess                 = 0x00000001,
        DebugOnlyThisProcess         = 0x00000002,
        CreateSuspended              = 0x00000004,
        DetachedProcess              = 0x00000008,
        CreateNewConsole             = 0x00000010,
        NormalPriorityClass          = 0x00000020,
        IdlePriorityClass            = 0x00000040,
        HighPriorityClass            = 0x00000080,
        RealtimePriorityClass        = 0x00000100,
        CreateNewProcessGroup        = 0x00000200,        // CREATE_NEW_PROCESS_GROUP
        CreateUnicodeEnvironment     = 0x00000400,        // CREATE_UNICODE_ENVIRONMENT
        CreateSeparateWowVdm         = 0x00000800,        // CREATE_SEPARATE_WOW_VDM
        CreateSharedWowVdm           = 0x00001000,
        CreateForcedos               = 0x00002000,
        BelowNormalPriorityClass     = 0x00004000,
        AboveNormalPriorityClass     = 0x00008000,
        InheritParentAffinity        = 0x00010000,
        InheritCallerPriority        = 0x00020000,
        CreateProtectedProcess       = 0x00040000,
        ExtendedStartupInfoPresent   = 0x00080000,
        ProcessModeBackgroundBegin   = 0x00100000,
        ProcessModeBackgroundEnd     = 0x00200000,
        CreateSecureProcess          = 0x00400000,
        /// <summary>
        /// No member uses bit 0x00800000; the values jump from CreateSecureProcess to
        /// CreateBreakawayFromJob.
        /// </summary>
        CreateBreakawayFromJob       = 0x01000000,
        CreatePreserveCodeAuthLevel  = 0x02000000,
        CreateDefaultErrorMode       = 0x04000000,
        CreateNoWindow               = 0x08000000,        // CREATE_NO_WINDOW
        ProfileUser                  = 0x10000000,
        ProfileKernel                = 0x20000000,
        ProfileServer                = 0x40000000,
        /// <summary>
        /// The top bit 0x80000000 fits only because the underlying type is uint; a signed int base
        /// would reject this literal without a cast.
        /// </summary>
        CreateIgnoreSystemDefault    = 0x80000000,
    }
}
