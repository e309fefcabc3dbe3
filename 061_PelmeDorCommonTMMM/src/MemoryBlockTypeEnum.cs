/*
 * String constants, not a C# enum, so block types compare as case-sensitive strings.
 */
namespace PelmeDor.Common.TMMM
{
	public static class MemoryBlockTypeEnum
	{
		public const string Group = "Group";
		public const string Variable = "Variable";
	}
}
