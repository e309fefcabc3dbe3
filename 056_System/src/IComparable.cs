/*
 * Untyped ordering contract comparing this instance with any object.
 */
namespace System
{
	public interface IComparable
	{
		int CompareTo(object other);
	}
}
