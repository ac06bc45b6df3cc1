/*
 * Holds a process and a thread handle, then their numeric identifiers.
 */
using System;
namespace Zalroto.Common.Interop
{
	public struct ProcessInformation
	{
		public IntPtr hProcess;
		public IntPtr hThread;
		public uint dwProcessId;
		public uint dwThreadId;
	}
}
