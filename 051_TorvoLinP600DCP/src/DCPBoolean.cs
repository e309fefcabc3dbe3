/*
 * Maps a flag to and from a single byte in which 0x00 means true and any other byte means false.
 * TRUE is a shared option holding 0x00 and FALSE a shared option holding 0x01. GetValue turns the
 * encoded byte into the text "TRUE" or "FALSE".
 */
using System;

namespace TorvoLin.P600.DCP
{
    public class DCPBoolean
    {
        private static _DCPType __DCPType;
        public static _DCPType DCPType { get { if (__DCPType == null) { __DCPType = new _DCPType(); }; return __DCPType; } }

        private static _DCPOption __TRUE;
        public static _DCPOption TRUE { get { if (__TRUE == null) { __TRUE = new _DCPOption { Bytes = new byte[] { 0x00 } }; }; return __TRUE; } }

        private static _DCPOption __FALSE;
        public static _DCPOption FALSE { get { if (__FALSE == null) { __FALSE = new _DCPOption { Bytes = new byte[] { 0x01 } }; }; return __FALSE; } }

        public class _DCPValue : DCPValue, IGetValue<string>
        {
            private Boolean __DCPValue;
            public Boolean DCPValue
            {
                get { return __DCPValue; }
                set { __DCPValue = value; }
            }
            public override byte[] Bytes
            {
                get
                {
                    byte[] result = new byte[1];
                    // Only false writes a nonzero byte; true leaves the new array's default 0x00.
                    if (__DCPValue == false)
                    {
                        result[0] = 0x01;
                    }
                    return result;
                }
                set
                {
                    byte[] source = value;
                    // Only the first byte is read, and an empty array throws
                    // IndexOutOfRangeException; a byte such as 0x05 decodes as false.
                    byte b8 = source[0];
                    __DCPValue = b8 == 0x00;
                }
            }

            public void GetValue(out string param)
            {
                // Starts at "TRUE" and switches only when the encoded byte is nonzero, so a false
                // flag yields "FALSE".
                param = "TRUE";
                byte[] d = Bytes;
                if (d == null)
                {
                    return;
                }
                if (d.Length == 0)
                {
                    return;
                }
                byte b = d[0];
                if (b != 0x00)
                {
                    param = "FALSE";
                }
            }

            public _DCPValue()
            {
                Name = "Boolean";
                Length = 1;
            }
        }

        public class _DCPOption : _DCPValue, IDCPOption
        {
            /// <summary>
            /// Returns a new plain value carrying the same flag, separate from the shared static
            /// option instance.
            /// </summary>
            public IDCPValue CreateValue()
            {
                var result = new _DCPValue();
                result.DCPValue = DCPValue;
                return result;
            }
        }

        public class _DCPType : DCPType
        {
            public _DCPType()
            {
                Name = "Boolean";
                Length = 1;
            }
        }
    }
}
