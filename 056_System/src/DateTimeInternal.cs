/*
 * Returns fixed values in place of a real clock and time zone: zero ticks for the current time,
 * and -60 for both the standard offset and the daylight delta.
 */
namespace System {
    internal static class DateTimeInternal {
        internal static long GetUtcNowTicks() { return 0; }
        internal static bool GetCurrentTimeZoneInfo(out int standardOffset, out int daylightDelta) {
            standardOffset = -1 * 60;
            daylightDelta = -1 * 60;
            return true;
        }
        /// <summary>
        /// The year argument is not read, so every year gets the same begin and end rules.
        /// </summary>
        internal static bool GetDaylightSavingRules(ref int year, ref DaylightSavingChangeRule begin, ref DaylightSavingChangeRule end) {
            begin = new DaylightSavingChangeRule(3, 5, DayOfWeek.Sunday, 2, 0);
            end = new DaylightSavingChangeRule(10, 5, DayOfWeek.Sunday, 3, 0);
            return true;
        }
    }
}
