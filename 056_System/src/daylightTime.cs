namespace System {
    using System;

    /// <summary>
    /// A rule is either fixed (Day set) or floating (Week and DayOfWeek set); Month 0 marks an
    /// empty rule.
    /// </summary>
    internal struct DaylightSavingChangeRule {
        internal int Minute;
        internal int Hour;
        internal int Month;
        internal int Day;
        internal int DayOfWeek;
        internal int Week;

        internal DaylightSavingChangeRule(int month, int day, int hour, int minute) {
            this.Month = month;
            this.Week = 0;
            this.Day = day;
            this.DayOfWeek = 0;
            this.Hour = hour;
            this.Minute = minute;
        }

        internal DaylightSavingChangeRule(int month, int week, int dayOfWeek, int hour, int minute) {
            this.Month = month;
            this.Week = week;
            this.Day = 0;
            this.DayOfWeek = dayOfWeek;
            this.Hour = hour;
            this.Minute = minute;
        }

        internal bool IsValid {
            get { return Month != 0; }
        }
            
        internal bool IsFixedDateRule {
            get { return IsValid && Day != 0; }
        }

        internal bool IsFloatingDateRule {
            get { return IsValid && Week != 0; }
        }

	public override string ToString()
        {
            return String.Format("Month={0}, Week={1}, Day={2}, DayOfWeek={3}, Hour={4}, Minute={5}", Month, Week, Day, this.DayOfWeek, Hour, Minute);
        }

        /// <summary>
        /// Fixed rules clamp Day to the month length, so day 31 in April gives April 30.
        /// </summary>
        internal DateTime ToDateTime(int year) {
            DateTime value;
            if (IsFixedDateRule) {
                // Cap the day at the number of days in the month.
                int day = DateTime.DaysInMonth(year, Month);
                value = new DateTime(year, Month, (day < Day) ? day : Day, Hour, Minute, 0, 0);
            } else {
                // Week is an index into month's calendar.
                // Verify the value so that we don't get runtime error.
                if (Week <= 4) {
                    value = new DateTime(year, Month, 1, Hour, Minute, 0, 0);

                    // (Month, 1, Year) + DayOfWeek + (Week - 1)* 7 - DayOfWeek(Month, 1, Year)
                    int day = DayOfWeek - (int)value.DayOfWeek;
                    if (day < 0) {
                        day += 7;
                    }
                    day += 7 * (Week - 1);
                    if (day > 0) {
                        value = value.AddDays(day);
                    }
                } else {
                    // set value to the last day of the month.
                    int day = DateTime.DaysInMonth(year, Month);
                    value = new DateTime(year, Month, day, Hour, Minute, 0, 0);

                    // Steps back from the last day to the wanted weekday, e.g. last day Wednesday
                    // (3) and Sunday wanted: back 3 days.
                    int dayDifference = (int)value.DayOfWeek - DayOfWeek;
                    if (dayDifference < 0) {
                        dayDifference += 7;
                    }
                    if (dayDifference > 0) {
                        value = value.AddDays(-dayDifference);
                    }
                }
            }
            return value;
        }
    }

    /// <summary>
    /// Year is 0 for floating rules, built by CreateFloatingRule.
    /// </summary>
    internal class DaylightSavingRule
    {
        int year;
        TimeSpan daylightDelta;
        DaylightSavingChangeRule begin;
        DaylightSavingChangeRule end;

        internal DaylightSavingRule(int year, TimeSpan daylightDelta, DaylightSavingChangeRule begin, DaylightSavingChangeRule end) {
            this.year = year;
            this.daylightDelta = daylightDelta;
            this.begin = begin;
            this.end = end;
        }

        internal static DaylightSavingRule Empty
        {
            get {
                return s_empty;
            }
        }

        internal int Year
        {
            get {
                return year;
            }
        }

        internal TimeSpan DaylightDelta
        {
            get {
                return daylightDelta;
            }
        }

        internal DaylightSavingChangeRule Begin
        {
            get {
                return begin;
            }
        }

        internal DaylightSavingChangeRule End
        {
            get {
                return end;
            }
        }

        internal DaylightSavingTime GetDaylightSavingTime(int year) {
            // Throws ArgumentException when the begin date in that year is after the end date.
            return new DaylightSavingTime(begin.ToDateTime(year), end.ToDateTime(year), daylightDelta);
        }

        internal static DaylightSavingRule CreateFixedRule(int year, TimeSpan daylightDelta, DaylightSavingChangeRule begin, DaylightSavingChangeRule end) {
            return new DaylightSavingRule(year, daylightDelta, begin, end);
        }

        internal static DaylightSavingRule CreateFloatingRule(TimeSpan daylightDelta, DaylightSavingChangeRule begin, DaylightSavingChangeRule end) {
            return new DaylightSavingRule(0, daylightDelta, begin, end);
        }

        /// <summary>
        /// Shared rule with both change rules invalid and zero delta.
        /// </summary>
        static readonly DaylightSavingRule s_empty = new DaylightSavingRule(0, new TimeSpan(0), new DaylightSavingChangeRule(), new DaylightSavingChangeRule());
    }

    /// <summary>
    /// One year's DST period; start must not be after end.
    /// </summary>
    internal class DaylightSavingTime {
        private DateTime m_start;
        private DateTime m_end;
        private TimeSpan m_delta;

	internal DaylightSavingTime(DateTime start, DateTime end, TimeSpan daylightDelta) {
            if (start > end) {
                // start should always be before or equal to end.
                throw new ArgumentException();
            }
            m_start = start;
            m_end = end;
            m_delta = daylightDelta;
	}

        internal DateTime Start {
            get { return m_start; }
        }

        internal DateTime End {
            get { return m_end; }
        }

        internal TimeSpan Delta {
            get { return m_delta; }
        }

        internal bool IsDaylightSavingTimeFromUtc(DateTime utcTime, TimeSpan  baseUtcOffset, ref bool isAmbiguousLocalDst, ref bool isValid) {
            //
            // When using this method, the caller is expected to strip off the millisecond portion
            // before passing the argument in.
            //
            isValid = true;              // ignored
            isAmbiguousLocalDst = false; // ignored

            // Start and end are compared directly with the UTC-adjusted value; deltaTicks holds
            // the negated delta.
            long localTicks = m_start.Ticks;
            long localTicksEnd = m_end.Ticks;
            long deltaTicks = -m_delta.Ticks;
            long utcTicks = utcTime.Ticks - baseUtcOffset.Ticks;

            bool isDst = false;

            if (localTicks <= localTicksEnd)
            {
		// With a delta of one hour, deltaTicks is negative, so the end bound moves one hour later.
		if (localTicks <= utcTicks && utcTicks < (localTicksEnd - deltaTicks)) {
		    isDst = true;
		}
            } else {
		// Wrapped form for a period crossing the year end; the constructor rejects start after
		// end, so this branch is not reached.
		if (localTicks <= utcTicks || utcTicks < (localTicksEnd - deltaTicks)) {
		    isDst = true;
		}
            }

            //
            // This may happen when DS is ended, turning back one hour.
            // E.g, when DST ends at 2004/10/31 03:00, the timeline is like this
            // 0:00 1:00 2:00 3:00 2:00 3:00 4:00 5:00 1 2 3
            // Here there are two 2:00s and two 3:00s.
            // To make such decision, just to see if the UTC time is in the overlapped hour.
            //
            if (isDst) {
                // The overlap hour lies just before the end for a positive deltaTicks, otherwise
                // just after the start.
                if (deltaTicks > 0) {
                    if ((localTicksEnd - deltaTicks - deltaTicks) <= utcTicks && utcTicks < (localTicksEnd - deltaTicks)) {
                        isAmbiguousLocalDst = true;
                    }
                } else if ((localTicks <= utcTicks) && (utcTicks < localTicks - deltaTicks)) {
                    isAmbiguousLocalDst = true;
                }
            }
        
            return isDst;
        }
        
        internal bool IsDaylightSavingTimeFromLocal(DateTime localTime, ref bool isAmbiguousLocalDst, ref bool isValid) {
            //
            // We also rely on the caller to strip the millisecond portion before passing
            // the local time in.
            // Otherwise, we may end up with failing the comparison: dt >= m_end, where
            // dt's millisecond portion >= 0 and m_end's millisecond portion = 0.
            //
            isValid = true;
            isAmbiguousLocalDst = false;

            long deltaTicks = -m_delta.Ticks;
            long startDstTicks = m_start.Ticks;
            long endDstTicks = m_end.Ticks;
            long localTicks = localTime.Ticks;

            // A zero delta never counts as DST, and no ambiguity or validity flags are set.
            if (deltaTicks == 0) 
            {
                // If delta is 0, we will not consider the input local time as in DST.
                return false;
            }

            bool isDst = false;

            if (startDstTicks <= endDstTicks) {
                // End is exclusive: exactly m_end is already standard time.
                if (startDstTicks <= localTicks && localTicks < endDstTicks) {
                    isDst = true;
                }
            } else {
                //
                // When the start lies after the end within the year.
                //
                if (startDstTicks <= localTicks || localTicks < endDstTicks) {
                    isDst = true;
                }
            }
            
            //
            // We need to check Ambiguous only when we believe the time is in DST.
            //
            if (isDst) {

                if (deltaTicks > 0) {
                    // Within deltaTicks before the end, the local hour occurs twice; the DateTime
                    // itself decides which one.
                    if ((endDstTicks - deltaTicks <= localTicks) && (localTicks < endDstTicks)) {
                        // This is an ambiguous hour happening in the "Fall-back" DST change.
                        isAmbiguousLocalDst = true;
                        isDst = localTime.IsAmbiguousDaylightSavingTime();
                    }

                    // Times strictly inside deltaTicks after the start are skipped by the clock
                    // and flagged invalid.
                    if ((startDstTicks < localTicks) && (localTicks < (startDstTicks + deltaTicks)))
                    {
                        //
                        // Invalid local hour.
                        //
                        isValid = false;
                    }
                } else {
                    // For negative deltaTicks this range is empty, since start plus a negative
                    // span precedes start.
                    if ((startDstTicks <= localTicks) && (localTicks < (startDstTicks + deltaTicks)))
                    {
                        isAmbiguousLocalDst = true;
                        isDst = localTime.IsAmbiguousDaylightSavingTime();
                    }

                    if ((localTicks > endDstTicks) && (localTicks < (endDstTicks + deltaTicks)))
                    {
                        //
                        // Invalid local hour.
                        //
                        isValid = false;
                    }
                }
            }
            return (isDst);
        }
    }
}
