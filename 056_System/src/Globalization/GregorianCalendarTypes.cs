/*
 * Gregorian calendar variants numbered 1, 2, then 9 through 12, skipping 3 to 8.
 */
namespace System.Globalization
{
	public enum GregorianCalendarTypes
	{
		Localized = 1,
		USEnglish,
		MiddleEastFrench = 9,
		Arabic,
		TransliteratedEnglish,
		TransliteratedFrench
	}
}
