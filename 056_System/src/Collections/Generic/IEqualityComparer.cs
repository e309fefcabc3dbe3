/*
 * Contract for custom equality and hashing of one value type.
 */
namespace System.Collections.Generic
{
	public interface IEqualityComparer<T>
	{
		bool Equals(T x, T y);

		int GetHashCode(T obj);
	}
}
