/*
 * Encodes a host-or-standby flag in 4 bytes where only the last byte carries meaning: 0x00 for
 * host and 0x01 for standby. The shared options Host and Standby hold those two encodings, and
 * GetValue names the state as text.
 */
namespace TorvoLin.P600.DCP
{
    public class DCPHost
    {
        private static _DCPType __DCPType;
        public static _DCPType DCPType { get { if (__DCPType == null) { __DCPType = new _DCPType(); }; return __DCPType; } }

        private static _DCPOption __Host;
        public static _DCPOption Host { get { if (__Host == null) { __Host = new _DCPOption { Bytes = new byte[] { 0x00, 0x00, 0x00, 0x00 } }; }; return __Host; } }

        private static _DCPOption __Standby;
        public static _DCPOption Standby { get { if (__Standby == null) { __Standby = new _DCPOption { Bytes = new byte[] { 0x00, 0x00, 0x00, 0x01 } }; }; return __Standby; } }

        public class _DCPValue : DCPValue, IGetValue<string>
        {
            private bool __IsHost;
            public bool IsHost
            {
                get { return __IsHost; }
                set { __IsHost = value; }
            }
            public override byte[] Bytes
            {
                get
                {
                    byte[] result = new byte[4];
                    // Bytes 0 to 2 stay zero; only standby sets byte 3 to 0x01.
                    if (__IsHost == false)
                    {
                        result[3] = 0x01;
                    }
                    return result;
                }
                set
                {
                    byte[] source = value;
                    // Bytes 0 to 2 are ignored, and an array shorter than 4 throws
                    // IndexOutOfRangeException; any nonzero last byte, such as 0x07, decodes as
                    // standby.
                    byte b8 = source[3];
                    __IsHost = b8 == 0x00;
                }
            }
            public void GetValue(out string param)
            {
                param = null;
                byte[] d = Bytes;
                if (d == null)
                {
                    return;
                }
                if (d.Length == 0)
                {
                    return;
                }
                // Byte 3 of the re-encoded value is 0x00 or 0x01 here, giving "Host" or "Standby";
                // any other byte would leave the result null.
                byte b = d[3];
                if (b == 0x00)
                {
                    param = "Host";
                }
                else if (b == 0x01)
                {
                    param = "Standby";
                }
                else { return; }
            }
            public _DCPValue()
            {
                Name = "Host";
                Length = 4;
            }
        }

        public class _DCPOption : _DCPValue, IDCPOption
        {
            public IDCPValue CreateValue()
            {
                // Copies only the flag into a fresh value, so callers get an instance separate
                // from the shared option.
                var result = new _DCPValue();
                result.IsHost = IsHost;
                return result;
            }
        }

        public class _DCPType : DCPType
        {
            public _DCPType()
            {
                Name = "Host";
                Length = 4;
            }
        }
    }
}
