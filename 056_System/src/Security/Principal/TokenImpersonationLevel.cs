/*
 * Impersonation levels in order, from None through Delegation.
 */
namespace System.Security.Principal
{
	public enum TokenImpersonationLevel
	{
		None,
		Anonymous,
		Identification,
		Impersonation,
		Delegation
	}
}
