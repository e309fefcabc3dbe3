/*
 * Three rules for deciding which week counts as first.
 */
namespace System.Globalization
{
	public enum CalendarWeekRule
	{
		FirstDay,
		FirstFullWeek,
		FirstFourDayWeek
	}
}
