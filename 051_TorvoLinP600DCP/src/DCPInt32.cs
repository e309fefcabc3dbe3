/*
 * Stores an int and carries it as 4 big-endian bytes, reversing BitConverter's byte order in both
 * directions.
 */
using System;

namespace TorvoLin.P600.DCP
{
    public class DCPInt32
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
                    var result = new byte[4];
                    // On a little-endian host this reversal puts the most significant byte first:
                    // 258 gives {0x00, 0x00, 0x01, 0x02}, and -1 gives four 0xFF bytes.
                    result[0] = source[3];
                    result[1] = source[2];
                    result[2] = source[1];
                    result[3] = source[0];
                    return result;
                }
                set
                {
                    var source = value;
                    var bytes = new byte[4];
                    // The same reversal undoes the encoding, so {0xFF, 0xFF, 0xFF, 0xFE} decodes
                    // to -2; a source shorter than 4 bytes throws IndexOutOfRangeException.
                    bytes[0] = source[3];
                    bytes[1] = source[2];
                    bytes[2] = source[1];
                    bytes[3] = source[0];
                    __DCPValue = BitConverter.ToInt32(bytes, 0);
                }
            }

            public _DCPValue()
            {
                Name = "Int32";
                Length = 4;
            }
        }

        public class _DCPType : DCPType
        {
            public _DCPType()
            {
                Name = "Int32";
                Length = 4;
            }
        }
    }
}
