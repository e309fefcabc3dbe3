/*
 * Typed equality contract comparing this instance with another of type T.
 */
namespace System
{
	public interface IEquatable<T>
	{
		bool Equals(T other);
	}
}
