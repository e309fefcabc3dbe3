/*
 * As a const, the value is copied into compiled callers, so changing it needs them rebuilt.
 */
namespace PelmeDor.Common.TMMM
{
	public static class MemoryBlockConstant
	{
		public const int MinFreeSize = 8;
	}
}
