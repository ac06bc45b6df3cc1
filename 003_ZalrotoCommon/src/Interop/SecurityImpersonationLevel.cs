/*
 * Impersonation levels numbered from 0 (Anonymous) to 3 (Delegation), in order.
 */
namespace Zalroto.Common.Interop
{

	public enum SecurityImpersonationLevel
	{
		Anonymous,
		Identification,
		Impersonation,
		Delegation
	}
}
