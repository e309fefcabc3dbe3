/*
 * Holds a point in time and converts it to and from an eight-byte count of whole seconds since
 * 1970-01-01 00:00:00, written most significant byte first. Bytes, GetValue(Int64) and
 * SetValue(Int64) share the same epoch arithmetic, while the string accessors go through DateTime
 * formatting and parsing. The type's CreateValue seeds a new value with the current UTC time.
 * DCPDataBlock uses this class for a Broadcast Time payload whose length equals this type's
 * Length.
 */
using System;
using System.Text;

namespace TorvoLin.P600.DCP
{
    //0x12
    public class DCPTime
    {
        static _DCPType __DCPType;
        public static _DCPType DCPType
        {
            get
            {
                if (__DCPType == null)
                {
                    __DCPType = new _DCPType();
                }
                return __DCPType;
            }
        }

        #region ֵ

        public class _DCPValue : DCPValue, IGetValue<Int64>, IGetValue<String>, ISetValue<Int64>, ISetValue<String>
        {
            DateTime __DateTime;
            public DateTime DateTime
            {
                get
                {
                    return __DateTime;
                }
                set
                {
                    __DateTime = value;
                }
            }

            //高位在前，低位在后
            public override Byte[] Bytes
            {
                get
                {
                    Int64 aSecond = 0;
                    // The epoch has DateTimeKind.Unspecified, and subtraction ignores Kind, so the
                    // stored ticks are used as they are; a UTC DateTime therefore gives Unix
                    // seconds.
                    DateTime aNowTime = new DateTime(1970, 1, 1, 0, 0, 0);//定义一个起始时间
                    TimeSpan aSpan = this.__DateTime - aNowTime;
                    Double aSeconds = aSpan.TotalSeconds;
                    // Convert.ToInt64 rounds to the nearest second, with halves to even, so
                    // sub-second parts are lost; for example, 59.6 s becomes 60.
                    aSecond = Convert.ToInt64(aSeconds);
                    // BitConverter follows the machine's byte order. On a little-endian host, the
                    // reversal below puts the high byte first, so 60 seconds becomes 00 00 00 00
                    // 00 00 00 3C.
                    var aBytes = BitConverter.GetBytes(aSecond);
                    var aNewBytes = new Byte[8];
                    aNewBytes[0] = aBytes[7];
                    aNewBytes[1] = aBytes[6];
                    aNewBytes[2] = aBytes[5];
                    aNewBytes[3] = aBytes[4];
                    aNewBytes[4] = aBytes[3];
                    aNewBytes[5] = aBytes[2];
                    aNewBytes[6] = aBytes[1];
                    aNewBytes[7] = aBytes[0];
                    return aNewBytes;
                }
                set
                {
                    var aBytes = value;
                    // A null array leaves the time unchanged; any length other than 8 throws.
                    if (aBytes == null)
                    {
                        return;
                    }
                    var aCount = aBytes.Length;
                    if (aCount != 8)
                    {
                        throw new ArgumentException("时间的字节数组的长度必须为8");
                    }
                    // Undoes the reversal so that BitConverter reads the big-endian count. For
                    // example, 00 00 00 00 00 00 01 00 gives 256 seconds, which is 1970-01-01
                    // 00:04:16.
                    var aNewBytes = new Byte[8];
                    aNewBytes[0] = aBytes[7];
                    aNewBytes[1] = aBytes[6];
                    aNewBytes[2] = aBytes[5];
                    aNewBytes[3] = aBytes[4];
                    aNewBytes[4] = aBytes[3];
                    aNewBytes[5] = aBytes[2];
                    aNewBytes[6] = aBytes[1];
                    aNewBytes[7] = aBytes[0];
                    var aSecond = BitConverter.ToInt64(aNewBytes, 0);
                    Double aSeconds = Convert.ToDouble(aSecond);
                    var aTime = new DateTime(1970, 1, 1, 0, 0, 0);
                    // AddSeconds throws ArgumentOutOfRangeException when the count falls outside
                    // DateTime's range, as very large or very negative counts do.
                    var aDateTime = aTime.AddSeconds(aSeconds);
                    __DateTime = aDateTime;
                }
            }
            public void GetValue(out Int64 param)
            {
                param = 0;
                var aDateTime = __DateTime;
                DateTime aNowTime;

                {
                    aNowTime = new DateTime(1970, 1, 1, 0, 0, 0);
                    TimeSpan aSpan = aDateTime - aNowTime;
                    Double aSeconds = aSpan.TotalSeconds;
                    // Uses the same rounding as Bytes, so this number and the eight bytes agree.
                    Int64 aSecond = Convert.ToInt64(aSeconds);
                    param = aSecond;
                }
            }
            public void GetValue(out String param)
            {
                param = null;
                var aDateTime = __DateTime;
                {
                    // HH gives 24-hour time; the ':' separators follow the current culture's time
                    // separator, and no fractional seconds are written.
                    param = aDateTime.ToString("yyyy-MM-dd HH:mm:ss");
                }
            }
            /// <summary>
            /// Inverse of GetValue(Int64): 60 gives 1970-01-01 00:01:00 with Kind Unspecified.
            /// </summary>
            public void SetValue(Int64 param)
            {
                {
                    var aTime = new DateTime(1970, 1, 1, 0, 0, 0);
                    Double aSeconds = Convert.ToDouble(param);
                    var aDateTime = aTime.AddSeconds(aSeconds);
                    __DateTime = aDateTime;
                }
            }
            public void SetValue(String param)
            {
                // Parsed with the current culture; an unparseable string throws FormatException
                // and null throws ArgumentNullException, and in both cases the old time is kept.
                __DateTime = DateTime.Parse(param);
            }
            public _DCPValue()
            {
                this.Name = "Time";
                this.Length = 8;
            }
        }

        #endregion

        #region 类型

        public class _DCPType : DCPType, ICreateValue
        {
            public IDCPValue CreateValue()
            {
                _DCPValue aValue = new _DCPValue();
                {
                    // UtcNow makes the new value's seconds count Unix time, because the epoch
                    // subtraction ignores Kind.
                    aValue.DateTime = DateTime.UtcNow;
                }
                return aValue;
            }
            public _DCPType()
            {
                this.Name = "Time";
                this.Length = 8;
            }
        }
        #endregion
    }
}
