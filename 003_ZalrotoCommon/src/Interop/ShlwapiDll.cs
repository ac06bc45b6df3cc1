/*
 * Exposes shlwapi's SHMessageBoxCheck, returning its result as a Windows Forms DialogResult.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace Zalroto.Common.Interop
{
    [SuppressUnmanagedCodeSecurity]
    public static class ShlwapiDll
    {
        private const string DllPath = "shlwapi.dll";

        /// <summary>
        /// The Unicode charset passes strings as UTF-16 and binds the W export.
        /// </summary>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern System.Windows.Forms.DialogResult SHMessageBoxCheck(System.IntPtr hwnd, string pszText, string pszCaption, uint uType, int iDefault, string pszRegVal);
    }
}
