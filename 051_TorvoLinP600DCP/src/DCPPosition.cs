/*
 * Holds a signed position and carries it as 4 big-endian bytes, with text conversion through
 * GetValue and SetValue. The byte handling matches DCPInt32: BitConverter output is reversed in
 * both directions.
 */
using System;

namespace TorvoLin.P600.DCP
{
    public class DCPPosition
    {
        private static _DCPType __DCPType;
        public static _DCPType DCPType { get { if (__DCPType == null) { __DCPType = new _DCPType(); }; return __DCPType; } }

        public class _DCPValue : DCPValue, IGetValue<string>, ISetValue<string>
        {
            private int __Position;
            public int Position
            {
                get { return __Position; }
                set { __Position = value; }
            }

            public override byte[] Bytes
            {
                get
                {
                    var source = BitConverter.GetBytes(__Position);
                    var result = new byte[4];
                    // On a little-endian host this puts the most significant byte first, so
                    // position 5 becomes {0x00, 0x00, 0x00, 0x05}.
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
                    // An array shorter than 4 bytes throws IndexOutOfRangeException; bytes past
                    // index 3 are ignored.
                    bytes[0] = source[3];
                    bytes[1] = source[2];
                    bytes[2] = source[1];
                    bytes[3] = source[0];
                    __Position = BitConverter.ToInt32(bytes, 0);
                }
            }

            public void GetValue(out string param)
            {
                param = null;
                byte[] bytes = Bytes;
                if (bytes == null) { return; }
                if (bytes.Length == 0) { return; }
                // The stored position is turned into text.
                param = __Position.ToString();
            }

            public void SetValue(string param)
            {
                var position = 0;
                // Int32.Parse throws on null, non-numeric or out-of-range text such as
                // "3000000000"; the catch then returns and the previous position is kept.
                try { position = Int32.Parse(param); }
                catch { return; }
                // Reached only after a successful parse; default parsing accepts surrounding
                // spaces and a sign, so " -12 " stores -12.
                __Position = position;
            }

            public _DCPValue()
            {
                Name = "Position";
                Length = 4;
            }
        }

        public class _DCPType : DCPType
        {
            public _DCPType()
            {
                Name = "Position";
                Length = 4;
            }
        }
    }
}
