using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

namespace Zalroto.Common.Interop
{
    [SuppressUnmanagedCodeSecurity]
    public static class Kernel32Dll
    {
        private const string DllPath = "kernel32.dll";

        [DllImport(DllPath, CharSet = CharSet.Unicode, EntryPoint = "GetPrivateProfileStringW")]
        private static extern uint GetPrivateProfileString(string section, string key, string defaultValue, [Out] char[] buffer, uint size, string path);

        [DllImport(DllPath, CharSet = CharSet.Unicode, EntryPoint = "GetPrivateProfileSectionNamesW")]
        private static extern uint GetPrivateProfileSectionNames([Out] char[] buffer, uint size, string path);

        /// <summary>
        /// Writes key=value under [section], creating both and the file as needed; a null value deletes the key,
        /// a null key deletes the section.
        /// </summary>
        [DllImport(DllPath, CharSet = CharSet.Unicode, EntryPoint = "WritePrivateProfileStringW", SetLastError = true)]
        public static extern bool WritePrivateProfileString(string section, string key, string value, string path);

        [DllImport(DllPath, CharSet = CharSet.Unicode, EntryPoint = "FormatMessageW", SetLastError = true)]
        public static extern uint FormatMessage(uint flags, IntPtr source, uint messageId, uint languageId, StringBuilder buffer, int size, IntPtr args);

        public static string GetPrivateProfileString(string section, string key, string defaultValue, string path)
        {
            // A value that fills the buffer comes back cut to size - 1 characters: grow and read again.
            var buffer = new char[256];
            uint length;
            while ((length = GetPrivateProfileString(section, key, defaultValue, buffer, (uint)buffer.Length, path)) == buffer.Length - 1)
            {
                buffer = new char[buffer.Length * 2];
            }
            return new string(buffer, 0, (int)length);
        }

        public static string[] GetPrivateProfileKeys(string section, string path)
            => ReadList(buffer => GetPrivateProfileString(section, null, null, buffer, (uint)buffer.Length, path));

        public static string[] GetPrivateProfileSections(string path)
            => ReadList(buffer => GetPrivateProfileSectionNames(buffer, (uint)buffer.Length, path));

        public static bool RemovePrivateProfileKey(string section, string key, string path) => WritePrivateProfileString(section, key, null, path);

        public static bool RemovePrivateProfileSection(string section, string path) => WritePrivateProfileString(section, null, null, path);

        /// <summary>
        /// Splits the "a\0b\0\0" list both list calls return; a full buffer comes back as size - 2 characters.
        /// </summary>
        private static string[] ReadList(Func<char[], uint> read)
        {
            var buffer = new char[1024];
            uint length;
            while ((length = read(buffer)) == buffer.Length - 2)
            {
                buffer = new char[buffer.Length * 2];
            }
            return new string(buffer, 0, (int)length).Split(new[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
