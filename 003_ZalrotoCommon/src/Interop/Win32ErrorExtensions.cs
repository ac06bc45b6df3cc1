/*
 * Converts Win32Error codes into a Win32Exception, system message text, an HResult or an NtStatus
 * value.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Text;


namespace Zalroto.Common.Interop
{
	public static class Win32ErrorExtensions
	{
		public static Win32Exception GetException(this Win32Error win32Error, string message = null)
			=> !string.IsNullOrWhiteSpace(message) ? new Win32Exception((int) win32Error, message) : new Win32Exception((int) win32Error);

		public static string GetMessage(this Win32Error win32Error)
		{
			const uint FORMAT_MESSAGE_FROM_SYSTEM = 0x00001000; // The function should search the system message-table resource(s) for the requested message.
			const uint FORMAT_MESSAGE_IGNORE_INSERTS = 0x00000200; // Insert sequences such as %1 stay as they are: no arguments are passed.

			var buffer = new StringBuilder(2000);
			uint charCount = Kernel32Dll.FormatMessage(FORMAT_MESSAGE_FROM_SYSTEM | FORMAT_MESSAGE_IGNORE_INSERTS, System.IntPtr.Zero, (uint) win32Error, 0, buffer, buffer.Capacity + 1, System.IntPtr.Zero);

			// FormatMessage returns zero when no message exists for the code, so null is returned
			// after a warning.
			if (charCount == 0)
			{
				Trace.WriteLine($"No message text for Win32Error: {win32Error} (0x{(uint) win32Error:x8})", "WARNING");
				return null;
			}

			return buffer.ToString();
		}

		/// <summary>
		/// Positive codes are wrapped in the Win32 facility. Zero and negative values are cast as
		/// they stand.
		/// </summary>
		public static HResult ToHResult(this Win32Error win32Error) => (int) win32Error > 0 ? new HResult(false, HResult.Facility.Win32, win32Error) : new HResult((int) win32Error);

		/// <summary>
		/// A positive code keeps its low 16 bits under 0xC0070000, so 5 becomes 0xC0070005. Other
		/// values are cast unchanged.
		/// </summary>
		public static NtStatus ToNtStatus(this Win32Error win32Error) => (int) win32Error > 0 ? (NtStatus) ((int) win32Error & 0xffff | 0xC0070000) : (NtStatus) win32Error;
	}
}
