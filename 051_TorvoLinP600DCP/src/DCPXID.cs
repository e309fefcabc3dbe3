/*
 * Holds a 4-byte XID that can be set or read either as ASCII text or as an int stored high byte
 * first. The _DCPType builds new values in those same two forms, or as four zero bytes.
 * GenerateXID supplies a random int to encode.
 */
using System;
using System.Text;

namespace TorvoLin.P600.DCP
{
    public class DCPXID
    {
        public class _DCPValue : DCPValue, IGetValue<string>, IGetValue<int>, ISetValue<string>, ISetValue<int>
        {
            public void GetValue(out string result)
            {
                // Decodes every stored byte, so a value set from "AB" reads back with two trailing
                // NUL characters.
                result = Encoding.ASCII.GetString(Bytes);
            }

            public void GetValue(out int result)
            {
                var bytes = Bytes;
                byte[] temp = new byte[4];
                // Needs at least four bytes. The reversal undoes SetValue(int), so 0x00 0x00 0x01
                // 0x02 reads as 258 on a little-endian host.
                temp[0] = bytes[3];
                temp[1] = bytes[2];
                temp[2] = bytes[1];
                temp[3] = bytes[0];
                result = BitConverter.ToInt32(temp, 0);
            }

            public void SetValue(string param)
            {
                var bytes = Encoding.ASCII.GetBytes(param);
                int size = bytes.Length;
                // Text longer than four bytes is cut to its first four. Shorter text is padded
                // with zero bytes, so the field stays four bytes long.
                if (size > 4)
                {
                    size = 4;
                }
                byte[] result = new byte[4];
                for (int i = 0; i < size; i++)
                {
                    result[i] = bytes[i];
                }
                Bytes = result;
            }

            public void SetValue(int param)
            {
                var bytes = BitConverter.GetBytes(param);
                
                byte[] result = new byte[4];
                // Reversing BitConverter's little-endian output stores the int high byte first:
                // 258 becomes 0x00 0x00 0x01 0x02.
                result[0] = bytes[3];
                result[1] = bytes[2];
                result[2] = bytes[1];
                result[3] = bytes[0];

                Bytes = result;
            }

            public _DCPValue()
            {
                Name = "XID";
                Length = 4;
            }
        }

        public class _DCPType : DCPType, ICreateValue, ICreateValue<string>, ICreateValue<int>
        {
            public IDCPValue CreateValue()
            {
                var value = new _DCPValue();
                // Four zero bytes, which read back as the int 0.
                value.Bytes = new byte[4];
                return value;
            }

            public IDCPValue CreateValue(string param)
            {
                // Uses the same truncation to four bytes and zero padding as SetValue(string).
                var bytes = Encoding.ASCII.GetBytes(param);
                int size = bytes.Length;
                if (size > 4)
                {
                    size = 4;
                }
                byte[] result = new byte[4];
                for (int i = 0; i < size; i++)
                {
                    result[i] = bytes[i];
                }

                var value = new _DCPValue();
                value.Bytes = result;
                return value;
            }

            public IDCPValue CreateValue(int param)
            {
                // Uses the same high-byte-first encoding as SetValue(int).
                var bytes = BitConverter.GetBytes(param);

                byte[] result = new byte[4];
                result[0] = bytes[3];
                result[1] = bytes[2];
                result[2] = bytes[1];
                result[3] = bytes[0];

                var value = new _DCPValue();
                value.Bytes = result;
                return value;
            }

            public _DCPType()
            {
                Name = "XID";
                Length = 4;
            }

            public int GenerateXID()
            {
                // Random.Next returns a non-negative int below int.MaxValue, so generated XIDs are
                // never negative.
                var rn = new Random();
                return rn.Next();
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
