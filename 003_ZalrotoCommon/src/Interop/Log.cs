/*
 * Binds managed calls to an exported logging library. Each Log* call forwards the caller's file,
 * function, line and message as UTF-16 strings. The level getter and setter exchange LogSeverity
 * as its integer value. The library loads on first call, so a missing file throws
 * DllNotFoundException there.
 */
using System.Security;

using System.Runtime.InteropServices;

namespace Zalroto.Common.Interop
{
    /// <summary>
    /// Values run from 0 (Verbose) to 5 (None) as 32-bit ints; a returned value outside that range
    /// still casts but matches no name.
    /// </summary>
    public enum LogSeverity
    {
        Verbose,
        Debug,
        Info,
        Warning,
        Error,
        None, // must be last
    };
    /// <summary>
    /// Skips the runtime's per-call stack walk for unmanaged-code permission.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    public static class ZalrotoLogApi
    {
        private const string DllPath = "zalroto-log-dll.dll";
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern void LogDebug(string filename, string function, int lineNumber, string message);
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern void LogError(string filename, string function, int lineNumber, string message);
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern void LogInfo(string filename, string function, int lineNumber, string message);
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern void LogVerbose(string filename, string function, int lineNumber, string message);
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern void LogWarning(string filename, string function, int lineNumber, string message);


        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern void SetupLog(string commonAppDir);


        [DllImport(DllPath)]
        public static extern LogSeverity GetLogLevel();

        /// <summary>
        /// U1 reads the result as one byte, with nonzero meaning true, instead of the default
        /// four-byte BOOL.
        /// </summary>
        [DllImport(DllPath)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool SetLogLevel(LogSeverity severity);

    }

    public enum LoginStatus
    {
        UsernameAndPairingCodeRequired = 0,
        SignedIn = 1,
    } 
}
