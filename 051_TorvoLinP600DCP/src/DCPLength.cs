/*
 * Holds the 2-byte length field as an int and converts it to and from two bytes, high byte first.
 * Because Bytes is overridden, the inherited CopyFrom and CopyTo read and write this encoded form,
 * while callers use DCPLength as a plain number.
 */
using System;

namespace TorvoLin.P600.DCP
{
    public class DCPLength
    {
        public class _DCPValue : DCPValue
        {
            int __DCPLength;
            public int DCPLength
            {
                get
                {
                    return __DCPLength;
                }
                set
                {
                    __DCPLength = value;
                }
            }

            public override byte[] Bytes
            {
                get
                {
                    // The two low bytes of the int are written high byte first, given
                    // BitConverter's little-endian order on a little-endian host. 40 becomes 0x00
                    // 0x28, and values above 65535 lose their upper bits.
                    var bytes = BitConverter.GetBytes(__DCPLength);
                    byte[] result = new byte[2];
                    result[0] = bytes[1];
                    result[1] = bytes[0];
                    return result;
                }
                set
                {
                    var bytes = value;

                    // The two bytes are reversed into the low end of a zeroed four-byte buffer, so
                    // 0x00 0x28 decodes to 40. The input needs at least two bytes, and on a
                    // little-endian host the result is always 0 to 65535.
                    byte[] result = new byte[4];
                    result[0] = bytes[1];
                    result[1] = bytes[0];
                    __DCPLength = BitConverter.ToInt32(result, 0);
                }
            }

            public _DCPValue()
            {
                Name = "Length";
                Length = 2;
            }
        }

        public class _DCPType : DCPType, ICreateValue, ICreateValue<int>
        {
            public IDCPValue CreateValue()
            {
                var value = new _DCPValue();
                // Two zero bytes decode to a length of 0.
                value.Bytes = new byte[2];
                return value;
            }

            public IDCPValue CreateValue(int param)
            {
                // The int goes through the same two-byte encoding before the setter decodes it, so
                // 70000 comes back as 4464.
                var bytes = BitConverter.GetBytes(param);

                byte[] result = new byte[2];
                result[0] = bytes[1];
                result[1] = bytes[0];
                var value = new _DCPValue();
                value.Bytes = result;
                return value;
            }

            public _DCPType()
            {
                Name = "Length";
                Length = 2;
            }
        }


        private static _DCPType __DCPType;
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
    }
}
