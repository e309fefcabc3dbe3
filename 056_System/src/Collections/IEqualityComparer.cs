/*
 * Untyped contract for custom object equality together with a matching hash.
 */
namespace System.Collections
{
	public interface IEqualityComparer
	{
		bool Equals(object x, object y);

		int GetHashCode(object obj);
	}
}
