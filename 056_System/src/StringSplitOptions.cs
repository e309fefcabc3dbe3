/*
 * Split options flags; None is 0 and RemoveEmptyEntries is 1.
 */
namespace System
{
	[Flags]
	public enum StringSplitOptions
	{
		None,
		RemoveEmptyEntries
	}
}
