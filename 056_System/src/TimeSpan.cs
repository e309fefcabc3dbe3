namespace System {
    using System;
    using System.Globalization;
    
    /// <summary>
    /// Stores one signed 64-bit tick count of 100 ns each, since 10,000 ticks make a millisecond.
    /// Every member works from m_ticks alone.
    /// </summary>
    public struct TimeSpan : IComparable<TimeSpan>, IComparable, IEquatable<TimeSpan> {
        private const string defaultFormat = @"d'.'hh:mm:ss'.'ff";
        
        /// <summary>
        /// maxSeconds = 922,337,203,685 and minSeconds is its negative. These are the limits
        /// TimeToTicks accepts. The millisecond limits are ±922,337,203,685,477.
        /// </summary>
        private const long maxSeconds = Int64.MaxValue / TicksPerSecond;
        private const long minSeconds = Int64.MinValue / TicksPerSecond;
    
        private const long maxMilliSeconds = Int64.MaxValue / TicksPerMillisecond;
        private const long minMilliSeconds = Int64.MinValue / TicksPerMillisecond;
    
        /// <summary>
        /// The constants refer to each other, which C# resolves whatever their order. TicksPerDay =
        /// 864,000,000,000.
        /// </summary>
        public const long TicksPerDay = TimeSpan.TicksPerHour * 24;
    
        public const long TicksPerHour = TimeSpan.TicksPerMinute * 60;
    
        public const long TicksPerMinute = TimeSpan.TicksPerSecond * 60;
    
        public const long TicksPerSecond = 1000 * TimeSpan.TicksPerMillisecond;
    
        public const long TicksPerMillisecond = 10000;
    
        private long m_ticks;    
    
        /* 
         * Public Constructor
         */
        public TimeSpan(long ticks) {
            // Any long is accepted with no range check.
            m_ticks = ticks;
        }
        
        /// <summary>
        /// Goes through TimeToTicks, which range-checks only the total seconds. Components may be
        /// negative or large, e.g. (0, 90, 0) is 1 h 30 min.
        /// </summary>
        public TimeSpan(int hours, int minutes, int seconds) {
            this.m_ticks = TimeSpan.TimeToTicks(hours, minutes, seconds);
        }
                            
        public TimeSpan(int days, int hours, int minutes, int seconds) {
            this.m_ticks = TimeSpan.CalculateTicks(days, hours, minutes, seconds, 0);
        }
                            
        public TimeSpan(int days, int hours, int minutes, int seconds, int milliseconds) {
            this.m_ticks = TimeSpan.CalculateTicks(days, hours, minutes, seconds, milliseconds);
        }
    
        public long Ticks {
            get { return m_ticks; }
        }    
                    
        /// <summary>
        /// <para>Gets the days component of the time interval represented by the current
        ///    TimeSpan.</para>
        /// </summary>
        /// <returns>
        ///    <para> An integer representing the days component of this time interval.</para>
        /// </returns>
        /// <devdoc>
        /// <para>Gets the days component of the time interval represented by the current
        ///    TimeSpan.</para>
        /// </devdoc>
        public int Days {
            // Integer division truncates toward zero, and % keeps the sign of m_ticks. Minus one
            // and a half days therefore gives Days = -1 and Hours = -12.
            get { return (int)(m_ticks / TicksPerDay); }
        }
    
    
        /// <summary>
        /// <para>Gets the hours component of the time interval represented by the current
        ///    TimeSpan.</para>
        /// </summary>
        /// <returns>
        ///    <para> An integer representing the hours component of this time interval.</para>
        /// </returns>
        /// <devdoc>
        /// <para>Gets the hours component of the time interval represented by the current
        ///    TimeSpan.</para>
        /// </devdoc>
        public int Hours {
            get { return (int)((m_ticks % TicksPerDay)/TicksPerHour); }
        }
                    
        /// <summary>
        /// <para>Gets the minutes component of the time interval represented by the current
        ///    TimeSpan.</para>
        /// </summary>
        /// <returns>
        ///    <para> An integer representing the minutes component of this time interval.</para>
        /// </returns>
        /// <devdoc>
        /// <para>Gets the minutes component of the time interval represented by the current
        ///    TimeSpan.</para>
        /// </devdoc>
        public int Minutes {
            get { return (int)((m_ticks % TicksPerHour)/TicksPerMinute); }
        }
        
        /// <summary>
        /// <para>Gets the seconds component of the time interval represented by the current    
        ///    TimeSpan.</para>
        /// </summary>
        /// <returns>
        ///    <para> An integer representing the seconds component of this time interval.</para>
        /// </returns>
        /// <devdoc>
        /// <para>Gets the seconds component of the time interval represented by the current
        ///    TimeSpan.</para>
        /// </devdoc>
        public int Seconds {
            get { return (int)((m_ticks % TicksPerMinute)/TicksPerSecond); }
        }                    
                        
        /// <summary>
        /// <para>Gets the milliseconds component of the time interval represented by the current
        ///    TimeSpan.</para>
        /// </summary>
        /// <returns>
        ///    <para> An integer representing the milliseconds component of this time interval.</para>
        /// </returns>
        /// <devdoc>
        /// <para>Gets the milliseconds component of the time interval represented by the current
        ///    TimeSpan.</para>
        /// </devdoc>
        public int Milliseconds {
            get { return (int)((m_ticks % TicksPerSecond)/TicksPerMillisecond); }
        }
               
        /// <summary>
        /// <para>Gets the day component of the time interval represented by the current
        ///    TimeSpan object.</para>
        /// </summary>
        /// <returns>
        ///    <para> A double representing the day component of this time interval.</para>
        /// </returns>
        /// <devdoc>
        /// <para>Gets the day component of the time interval represented by the current
        ///    TimeSpan object.</para>
        /// </devdoc>    
        public double TotalDays {
            get {                
                // Example: 1,296,000,000,000 ticks gives 1.5.
                double dRet = ((double)m_ticks) * (1.0 / TicksPerDay);
                return dRet;
            }
        }
        
        /// <summary>
        /// <para>Gets the hours component of the time interval represented by the current
        ///    TimeSpan object.</para>
        /// </summary>
        /// <returns>
        ///    <para> A double representing the hours component of this time interval.</para>
        /// </returns>
        /// <devdoc>
        /// <para>Gets the hours component of the time interval represented by the current
        ///    TimeSpan object.</para>
        /// </devdoc>
        public double TotalHours {
            get {
                double dRet = ((double)m_ticks) * (1.0 / TicksPerHour);
                return dRet;
            }
        }
        
        /// <summary>
        /// <para>Gets the minutes component of the time interval represented by the current
        ///    TimeSpan object.</para>
        /// </summary>
        /// <returns>
        ///    <para> A double representing the minutes component of this time interval.</para>
        /// </returns>
        /// <devdoc>
        /// <para>Gets the minutes component of the time interval represented by the current
        ///    TimeSpan object.</para>
        /// </devdoc>
        public double TotalMinutes {
            get {
                double dRet = m_ticks / (60 * (double)TicksPerSecond);
                return dRet;
            }
        }
    
        /// <summary>
        /// <para>Gets the seconds component of the time interval represented by the current
        ///    TimeSpan object.</para>
        /// </summary>
        /// <returns>
        ///    <para> A double representing the seconds component of this time interval.</para>
        /// </returns>
        /// <devdoc>
        /// <para>Gets the seconds component of the time interval represented by the current
        ///    TimeSpan object.</para>
        /// </devdoc>
        public double TotalSeconds {
            get {
                double dRet = m_ticks / (double)TicksPerSecond;
                return dRet;
            }
        }
        
        /// <summary>
        /// <para>Gets the milliseconds component of the time interval represented by the current
        ///    TimeSpan object.</para>
        /// </summary>
        /// <returns>
        ///    <para> A double representing the milliseconds component of this time interval.</para>
        /// </returns>
        /// <devdoc>
        /// <para>Gets the milliseconds component of the time interval represented by the current
        ///    TimeSpan object.</para>
        /// </devdoc>
        public double TotalMilliseconds {
            get {
                double dRet = m_ticks / (double)TicksPerMillisecond;
                return dRet;
            }
        }    
    
    
        // Returns the total number of ticks in the time interval that is
        // the result of the specified values.

        internal static long CalculateTicks(int days, int hours, int minutes, int seconds, int milliseconds) {
            // Days can be converted to ticks directly, but we need to also check for overflow.
                          
            long totalSeconds = hours * 3600L + minutes * 60L + seconds;
    
            // The sums are taken in long and bounded, as in TimeToTicks, so that no product wraps.
            // Example for (1, 2, 3, 4, 5): totalSeconds = 7384, ticks = 73,840,050,000. Adding one
            // day gives 937,840,050,000.
            long totalMilliSeconds = totalSeconds * 1000L + milliseconds;
            if (totalMilliSeconds > maxMilliSeconds || totalMilliSeconds < minMilliSeconds
                || days > maxSeconds / 86400 || days < minSeconds / 86400)
                throw new ArgumentOutOfRangeException();
            long ticks = totalMilliSeconds * TicksPerMillisecond;                 
            
            bool check = false;
            // Adding a positive day count can only wrap upward. Overflow shows as a sum smaller
            // than the start, or as a negative sum from a non-negative start. The branch for
            // negative days mirrors this.
            if (days > 0) {
                long daysticks = TicksPerDay * days;
                if (ticks < 0) {
                    long tempTicks = ticks;
                    ticks += daysticks;
                    check = tempTicks > ticks;
                }
                else {
                    ticks += daysticks;
                    check = ticks < 0;
                }
            }
            else if (days < 0) {
                long daysticks = TicksPerDay * days;
                if (ticks <= 0) {
                    ticks += daysticks;
                    check = ticks > 0;
                }
                else {
                    long tempTicks = ticks;
                    ticks += daysticks;
                    check = ticks > tempTicks;
                }               
            }
        
            // Overflow is reported as ArgumentOutOfRangeException, not OverflowException.
            if (check) 
                throw new ArgumentOutOfRangeException();
        
            return ticks;
        }
    
    
        /*
         *  Returns the total ticks of a time. 
         *  LongTimeFormat is assumed.
         */   
        // The caller is responsible to verify that hour, minute, and second are
        // valid.
        internal static long TimeToTicks(int hour, int minute, int second) {
            // Long arithmetic keeps the sum from overflowing int. Bounding the seconds keeps the
            // product with TicksPerSecond inside Int64.
            long totalSeconds = hour * 3600L + minute * 60L + second;         
            if (totalSeconds > maxSeconds || totalSeconds < minSeconds)
                throw new ArgumentOutOfRangeException();            
            return totalSeconds * TicksPerSecond;
        }
    
        /*
         * Compares two TimeSpan values, returning an integer that indicates
         * their relationship.
         */
                    
        /// <include file='doc\TimeSpan.uex' path='docs/doc[@for="TimeSpan.Compare"]/*' />
        public static int Compare(TimeSpan t1, TimeSpan t2) {
            // Returns only -1, 0 or 1.
            if (t1.m_ticks > t2.m_ticks) {
                return 1;
            }
            if (t1.m_ticks < t2.m_ticks) {
                return -1;
            }
            return 0;
        }
    
        /*
         * Compares this object to another object, returning an integer that
         * indicates the relationship.
         * Null is considered less than any instance.
         *
         * If object is not of type TimeSpan, this method throws an ArgumentException.
         * 
         * @return Returns a value less than zero if this  object
         * @param obj The object to be compared
         * 
         * @return Value Condition Less than zero This object is less than the object.
         *                Zero This object is equal to value. Greater than zero This object
         *                is greater than value.
         */
                
        /// <include file='doc\TimeSpan.uex' path='docs/doc[@for="TimeSpan.CompareTo"]/*' />
        public int CompareTo(Object obj) {
            // Null sorts before every TimeSpan. Any other non-TimeSpan argument throws
            // ArgumentException.
            if (obj == null) return 1;
            if (!(obj is TimeSpan)) {
                throw new ArgumentException();    //"Argument must be a TimeSpan."
            }
    
            return TimeSpan.Compare(this, (TimeSpan)obj);
        }
    
    
        public int CompareTo(TimeSpan obj) {
            return TimeSpan.Compare(this, obj);
        }    
    
        /*
         * Returns a value indicating whether this instance is equal to a
         * specified object.
         *
         * @return Returns true if object A and B are equal.
         * @param obj The object to compare against.
         */
        /// <include file='doc\TimeSpan.uex' path='docs/doc[@for="TimeSpan.Equals"]/*' />
        public override bool Equals(Object obj) {
            // Null and other types give false. A boxed TimeSpan is compared by ticks.
            if (obj is TimeSpan) {
                return m_ticks == ((TimeSpan)obj).m_ticks;
            }
            return false;
        }
        
        /// <include file='doc\TimeSpan.uex' path='docs/doc[@for="TimeSpan.Equals1"]/*' />
        public bool Equals(TimeSpan other) {
            return m_ticks == other.m_ticks; 
        }
    
    
        /// <include file='doc\TimeSpan.uex' path='docs/doc[@for="TimeSpan.Equals2"]/*' />
        public static bool Equals(TimeSpan t1, TimeSpan t2) {
            return t1.m_ticks == t2.m_ticks;
        }
    
    
        public static TimeSpan FromDays(double value) {
            // Scales are in milliseconds: 86,400,000 per day, 3,600,000 per hour, 60,000 per
            // minute and 1,000 per second.
            return TimeSpan.From(value, TicksPerDay / TicksPerMillisecond);
        }
        
        public static TimeSpan FromHours(double value) {
            return TimeSpan.From(value, TicksPerHour / TicksPerMillisecond);
        }
        
        public static TimeSpan FromMinutes(double value) {
            return TimeSpan.From(value, TicksPerMinute / TicksPerMillisecond);
        }
        
        public static TimeSpan FromSeconds(double value) {
            return TimeSpan.From(value, TicksPerSecond / TicksPerMillisecond);
        }
    
        public static TimeSpan FromMilliseconds(double value) {
            return TimeSpan.From(value, 1);
        }
        
    
    
        /// <summary>
        /// NaN throws ArgumentException. Infinities and out-of-range values throw
        /// OverflowException. The result is always a whole number of milliseconds.
        /// </summary>
        private static TimeSpan From(double value, long millisecondsScale) {
            try {
                if (Double.IsNaN(value))
                    throw new ArgumentException();
                value *= millisecondsScale;
                // Adding ±0.5 and then truncating in the cast rounds half away from zero.
                // FromSeconds(0.0015) gives 2 ms, FromSeconds(1.0004) gives 1000 ms, and -1.5 ms
                // gives -2 ms.
                value += value >= 0? 0.5: -0.5;
                if (value > maxMilliSeconds || value < minMilliSeconds)
                    throw new OverflowException();                    
                return new TimeSpan(((long)value) * TicksPerMillisecond);
            }
            catch (OverflowException) {
                throw;
            }
        }
    
    
        /// <summary>
        /// Unlike the From methods, keeps full tick precision.
        /// </summary>
        public static TimeSpan FromTicks(long value) {
            return new TimeSpan(value);
        }
    
        /// <include file='doc\TimeSpan.uex' path='docs/doc[@for="TimeSpan.Add"]/*' />
        public TimeSpan Add(TimeSpan ts) {
            // Overflow if signs of operands was identical and result's
            // sign was opposite.
            if (ts.m_ticks < 0 && m_ticks < 0 && m_ticks < Int64.MinValue - ts.m_ticks ||
                ts.m_ticks > 0 && m_ticks > 0 && m_ticks > Int64.MaxValue - ts.m_ticks)
                throw new OverflowException();
    
            // Overflow is only possible when both operands have the same sign. The comparisons are
            // arranged so they cannot overflow themselves. Example: MaxValue.Add(FromTicks(1))
            // throws.
            return new TimeSpan(m_ticks + ts.m_ticks);
        }
        
        /// <include file='doc\TimeSpan.uex' path='docs/doc[@for="TimeSpan.Duration"]/*' />
        /// <devdoc>
        ///    <para>Returns a new TimeSpan whose value is the positive
        ///       value of the current TimeSpan.</para>
        /// </devdoc>
        public TimeSpan Duration() {
            // MinValue has no positive counterpart in Int64, so it throws rather than wrapping.
            if (m_ticks == TimeSpan.MinValue.m_ticks)
                throw new OverflowException();
            return new TimeSpan(Math.Abs(m_ticks));
        }
    
        /// <include file='doc\TimeSpan.uex' path='docs/doc[@for="TimeSpan.Negate"]/*' />
        /// <devdoc>
        ///    <para>Returns a new TimeSpan object whose value is the negated value of
        ///       this instance.</para>
        /// </devdoc>
        
        public TimeSpan Negate() {
            // Same limit as Duration: negating MinValue would not fit.
            if (m_ticks == TimeSpan.MinValue.m_ticks)
                throw new OverflowException();
            return new TimeSpan(-m_ticks);
        }
    
        /// <include file='doc\TimeSpan.uex' path='docs/doc[@for="TimeSpan.Subtract"]/*' />
        public TimeSpan Subtract(TimeSpan ts) {        
            // Overflow if signs of operands was different and result's
            // sign was opposite from the first argument's sign.
            if (m_ticks < 0 && ts.m_ticks > 0) {
                Math.Abs(TimeSpan.MinValue.m_ticks - m_ticks);
                // For a negative value minus a positive ts, |MinValue - m_ticks| is the room left
                // before MinValue. A larger ts would wrap.
                if (Math.Abs(TimeSpan.MinValue.m_ticks - m_ticks) < ts.m_ticks)
                    throw new OverflowException();
            }
            // Mirror case: the room up to MaxValue. If ts is MinValue, Math.Abs itself throws
            // OverflowException.
            if (m_ticks > 0 && ts.m_ticks < 0 && 
                TimeSpan.MaxValue.m_ticks - m_ticks < Math.Abs(ts.m_ticks))
                throw new OverflowException();
            return new TimeSpan(m_ticks - ts.m_ticks);
        }
    
    
        public override int GetHashCode() {
            // Folds the high 32 bits into the low 32, so equal tick counts give equal hashes.
            return unchecked ((int) m_ticks ^ (int) (m_ticks >> 32));
        }
            
        public override String ToString() {
            // Uses the "c" format with the current culture.
            return TimeSpanFormatter.Format("c", this, CultureInfo.CurrentCulture);
        }
        
            
        /// <summary>
        /// Binary + and - go through the overflow-checked Add and Subtract.
        /// </summary>
        public static TimeSpan operator +(TimeSpan t1, TimeSpan t2) { return t1.Add(t2); }
        
        public static TimeSpan operator -(TimeSpan t1, TimeSpan t2) { return t1.Subtract(t2); }
        
        public static bool operator ==(TimeSpan t1, TimeSpan t2) { return t1.m_ticks == t2.m_ticks; }
        
        public static bool operator >(TimeSpan t1, TimeSpan t2) { return t1.m_ticks > t2.m_ticks; }
        
        public static bool operator >=(TimeSpan t1, TimeSpan t2) { return t1.m_ticks >= t2.m_ticks; }
        
        public static bool operator !=(TimeSpan t1, TimeSpan t2) { return t1.m_ticks != t2.m_ticks; }
        
        public static bool operator <(TimeSpan t1, TimeSpan t2) { return t1.m_ticks < t2.m_ticks; }
        
        public static bool operator <=(TimeSpan t1, TimeSpan t2) { return t1.m_ticks <= t2.m_ticks; }
    
    
        // Unary operators.
    
        public static TimeSpan operator -(TimeSpan t) {
            // Unlike Negate, this does not test for MinValue.
            return new TimeSpan(-t.m_ticks);
        }
    
        public static TimeSpan operator +(TimeSpan t) { return t; }
    
        /// <summary>
        /// These static fields are what Duration, Negate and Subtract compare against.
        /// </summary>
        public static readonly TimeSpan MaxValue = new TimeSpan(Int64.MaxValue);
    
        public static readonly TimeSpan MinValue = new TimeSpan(Int64.MinValue);
        
    
        public static readonly TimeSpan Zero = new TimeSpan(0);            
        
        // Constructs a formatted string based on the given format string
        // and culture-specific format info.
        //
        public String ToString(String format) {
            return ToString(format, null); 
        }
    
        public String ToString(String format, IFormatProvider formatProvider) {    
            DateTimeFormatInfo dtfi = DateTimeFormatInfo.GetInstance(formatProvider);
            // Single-letter date/time format names are swapped for the culture's patterns before
            // formatting, but for the interval's own general formats "g" and "G". Any other string,
            // including null, is passed on unchanged.
            switch (format)
            {
                case "M":
                case "m":
                    format = dtfi.m_strMonthDayPattern;
                    break;
                case "D":
                    format = dtfi.m_strLongDatePattern;
                    break;
                case "d":
                    format = dtfi.m_strShortDatePattern;
                    break;
                case "F":
                    format = dtfi.m_strFullDateTimePattern_l;
                    break;
                case "f":
                    format = dtfi.m_strFullDateTimePattern_s;
                    break;
                case "G":
                case "g":
                    break;
                case "R":
                case "r":
                    format = dtfi.m_strRFC1123Pattern;
                    break;
                case "s":
                    format = dtfi.m_strSortableDateTimePattern;
                    break;
                case "T":
                    format = dtfi.m_strLongTimePattern;
                    break;
                case "t":
                    format = dtfi.m_strShortTimePattern;
                    break;
                case "Y":
                case "y":
                    format = dtfi.m_strYearMonthPattern;
                    break;
            }    
            return TimeSpanFormatter.Format(format, this, dtfi);
        }
    }
}
