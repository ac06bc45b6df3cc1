/*
 * Declares user32 calls for sending window messages and for reading and changing display modes,
 * with the result and flag values the code uses. Modes can be staged per device through the ref
 * DEVMODE overload. They are then applied in one call through the IntPtr overload, which exists
 * because a ref parameter cannot be null.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Zalroto.Common.Interop
{
    [SuppressUnmanagedCodeSecurity]
    public static class User32Dll
    {
        private const string DllPath = "user32.dll";

        public const int WM_SETCURSOR = 0x0020;
        public const int HTCLIENT = 1;

        [DllImport(DllPath, CharSet = CharSet.Unicode, EntryPoint = "SendMessageW")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, string lParam);

        /// <summary>
        /// The string overload marshals lParam as a pointer to UTF-16 text that is valid for the
        /// call only; this overload passes a raw value, such as HTCLIENT in the low word for
        /// WM_SETCURSOR.
        /// </summary>
        [DllImport(DllPath, CharSet = CharSet.Unicode, EntryPoint = "SendMessageW")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// A null devMode with a null device name applies the modes stored before with CDS_UPDATEREGISTRY | CDS_NORESET.
        /// </summary>
        [DllImport(DllPath, CharSet = CharSet.Unicode, EntryPoint = "ChangeDisplaySettingsExW")]
        public static extern CdsResult ChangeDisplaySettingsEx(string deviceName, IntPtr devMode, IntPtr hwnd, CdsFlags flags, IntPtr lParam);

        [DllImport(DllPath, CharSet = CharSet.Unicode, EntryPoint = "ChangeDisplaySettingsExW")]
        public static extern CdsResult ChangeDisplaySettingsEx(string deviceName, ref DEVMODE devMode, IntPtr hwnd, CdsFlags flags, IntPtr lParam);

        /// <summary>
        /// modeNum -1 (ENUM_CURRENT_SETTINGS) reads the mode the device runs in now.
        /// </summary>
        [DllImport(DllPath, CharSet = CharSet.Unicode, EntryPoint = "EnumDisplaySettingsExW")]
        public static extern bool EnumDisplaySettingsEx(string deviceName, int modeNum, ref DEVMODE devMode, uint flags);
    }

    public enum CdsResult
    {
        /// <summary>
        /// Only success is named; any other value returned is a failure code.
        /// </summary>
        Successful = 0, // DISP_CHANGE_SUCCESSFUL
    }

    [Flags]
    public enum CdsFlags : uint
    {
        CDS_NONE = 0,
        CDS_UPDATEREGISTRY = 0x00000001,
        /// <summary>
        /// Stores the mode without applying it until a later call.
        /// </summary>
        CDS_NORESET = 0x10000000,
    }
}
