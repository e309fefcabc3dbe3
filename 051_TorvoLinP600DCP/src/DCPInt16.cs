/*
 * Stores an int and carries it as a 2-byte big-endian value, using BitConverter and swapping bytes
 * by hand.
 */
using System;

namespace TorvoLin.P600.DCP
{
    public class DCPInt16
    {
        private static _DCPType __DCPType;
        public static _DCPType DCPType { get { if (__DCPType == null) { __DCPType = new _DCPType(); }; return __DCPType; } }

        public class _DCPValue : DCPValue
        {
            private int __DCPValue;
            public int DCPValue
            {
                get { return __DCPValue; }
                set { __DCPValue = value; }
            }

            public override byte[] Bytes
            {
                get
                {
                    var source = BitConverter.GetBytes(__DCPValue);
                    var result = new byte[2];
                    // On a little-endian host source[1] is the high byte of the low half, so 258
                    // (0x0102) gives {0x01, 0x02}; bits above 16 are dropped, so 65538 gives
                    // {0x00, 0x02}.
                    result[0] = source[1];
                    result[1] = source[0];
                    return result;
                }
                set
                {
                    var source = value;
                    var bytes = new byte[4];
                    // The upper two bytes stay zero, so decoding yields 0 to 65535 with no sign:
                    // {0xFF, 0xFF} becomes 65535, not -1.
                    bytes[0] = source[1];
                    bytes[1] = source[0];
                    __DCPValue = BitConverter.ToInt32(bytes, 0);
                }
            }

            public _DCPValue()
            {
                Name = "Int16";
                Length = 2;
            }
        }

        public class _DCPType : DCPType
        {
            public _DCPType()
            {
                Name = "Int16";
                Length = 2;
            }
        }
    }
}
