/*
 * Module category names, where each constant's value is the same text as its name.
 */
namespace PelmeDor.P600
{
	public class ModuleCategoryEnum
	{
		public const string DX = "DX";
		public const string DO = "DO";
		public const string DI = "DI";
		public const string AO = "AO";
		public const string AI = "AI";
	}
}
