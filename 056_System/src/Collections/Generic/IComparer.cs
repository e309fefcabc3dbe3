/*
 * Contract for ordering two values of one type by returning a signed integer.
 */
namespace System.Collections.Generic
{
	public interface IComparer<T>
	{
		int Compare(T x, T y);
	}
}
