/*
 * Classifies calendars as solar, lunar, lunisolar, or unknown when undetermined.
 */
namespace System.Globalization
{
	public enum CalendarAlgorithmType
	{
		Unknown,
		SolarCalendar,
		LunarCalendar,
		LunisolarCalendar
	}
}
