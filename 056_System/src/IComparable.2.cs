/*
 * Typed ordering contract comparing this instance with another by signed result.
 */
namespace System
{
	public interface IComparable<T>
	{
		int CompareTo(T other);
	}
}
