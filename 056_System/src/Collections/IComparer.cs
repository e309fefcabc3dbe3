/*
 * Untyped contract that orders two objects by returning a signed integer.
 */
namespace System.Collections
{
	public interface IComparer
	{
		int Compare(object x, object y);
	}
}
