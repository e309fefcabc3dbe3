/*
 * Untyped sequence contract that hands out a fresh enumerator on request.
 */
namespace System.Collections
{
	public interface IEnumerable
	{
		IEnumerator GetEnumerator();
	}
}
