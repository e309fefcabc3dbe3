/*
 * Holds the two language code constants, "en" and "zh".
 */
namespace PelmeDor.Common.GSD
{
  public static class GSDLanguageEnum
  {
    public const string En = "en";
    public const string Zh = "zh";
  }
}
