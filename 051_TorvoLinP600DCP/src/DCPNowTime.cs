/*
 * Produces the current UTC time as whole seconds since the Unix epoch in 8 big-endian bytes,
 * computed again on every read. Assigned bytes are discarded.
 */
using System;

namespace TorvoLin.P600.DCP
{
    public class DCPNowTime
    {
        private static _DCPType __DCPType;
        public static _DCPType DCPType { get { if (__DCPType == null) { __DCPType = new _DCPType(); }; return __DCPType; } }

        public class _DCPValue : DCPValue
        {
            public override byte[] Bytes
            {
                get
                {
                    var now = DateTime.UtcNow;
                    var time = new DateTime(1970, 1, 1, 0, 0, 0);
                    var timeSpan = now - time;
                    // TotalSeconds keeps the fraction; Convert.ToInt64 rounds it to the nearest
                    // whole second with ties to even, so 12.5 seconds gives 12.
                    var ticks = timeSpan.TotalSeconds;
                    var iTicks = Convert.ToInt64(ticks);
                    var source = BitConverter.GetBytes(iTicks);

                    var result = new byte[8];
                    // The bytes are reversed so that on a little-endian host the most significant
                    // byte comes first.
                    result[0] = source[7];
                    result[1] = source[6];
                    result[2] = source[5];
                    result[3] = source[4];
                    result[4] = source[3];
                    result[5] = source[2];
                    result[6] = source[1];
                    result[7] = source[0];
                    return result;
                }
                set { }
            }

            public _DCPValue()
            {
                Name = "NowTime";
                Length = 8;
            }
        }

        public class _DCPType : DCPType, ICreateValue
        {
            /// <summary>
            /// Each call returns a new value; the time is taken when Bytes is read, not when the
            /// value is created.
            /// </summary>
            public IDCPValue CreateValue()
            {
                return new _DCPValue();
            }

            public _DCPType()
            {
                Name = "NowTime";
                Length = 8;
            }
        }
    }
}
