/*
 * Carries a length, a security descriptor pointer and a handle-inheritance flag.
 */
using System;
namespace Zalroto.Common.Interop
{
	public struct SecurityAttributes
	{
		public int length;
		public IntPtr lpSecurityDescriptor;
		public bool bInheritHandle;
	}
}
