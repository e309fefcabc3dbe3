/*
 * Holds the two category reference string constants, MAIN and SUB.
 */
namespace PelmeDor.Common.GSD
{
  public static class GSDCategoryReferenceEnum
  {
    public const string MAIN = "MAIN";
    public const string SUB = "SUB";
  }
}
