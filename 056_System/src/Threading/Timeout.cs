/*
 * Defines Infinite as -1, which cannot clash with any non-negative duration.
 */
namespace System.Threading
{
	public static class Timeout
	{
		public const int Infinite = -1;
	}
}
