/*
 * Untyped cursor: advance with MoveNext, read Current, restart with Reset.
 */
namespace System.Collections
{
	public interface IEnumerator
	{
		bool MoveNext();

		object Current { get; }

		void Reset();
	}
}
