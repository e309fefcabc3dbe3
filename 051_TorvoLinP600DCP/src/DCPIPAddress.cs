/*
 * Wraps a System.Net.IPAddress as a 4-byte value that can be read and written as raw bytes or as
 * text. The nested type descriptor can create an empty value, a value parsed from text, or a value
 * around an existing IPAddress.
 */
using System.Net;

namespace TorvoLin.P600.DCP
{
    public class DCPIPAddress
    {
        private static _DCPType __DCPType;
        public static _DCPType DCPType { get { if (__DCPType == null) { __DCPType = new _DCPType(); }; return __DCPType; } }

        public class _DCPValue : DCPValue, IGetValue<string>, ISetValue<string>
        {
            private IPAddress __Address;
            public IPAddress Address
            {
                get { return __Address; }
                set { __Address = value; }
            }

            public override byte[] Bytes
            {
                get
                {
                    // With no address set, four zero bytes are returned.
                    if (__Address != null)
                    {
                        return __Address.GetAddressBytes();
                    }
                    else
                    {
                        return new byte[4];
                    }
                }
                set
                {
                    // The IPAddress constructor accepts 4- or 16-byte arrays; it throws
                    // ArgumentException on any other length and ArgumentNullException on null.
                    __Address = new IPAddress(value);
                }
            }

            public void SetValue(string param)
            {
                // IPAddress.Parse throws FormatException on malformed text, and in that case the
                // stored address is left unchanged.
                __Address = IPAddress.Parse(param);
            }

            public void GetValue(out string param)
            {
                param = null;
                // Returns null when no address is set, otherwise the address's standard text form.
                if (__Address != null) { param = __Address.ToString(); }
            }

            public _DCPValue()
            {
                Name = "IPAddress";
                Length = 4;
            }
        }

        public class _DCPType : DCPType, ICreateValue, ICreateValue<string>, ICreateValue<IPAddress>
        {
            public IDCPValue CreateValue()
            {
                return new _DCPValue();
            }

            public IDCPValue CreateValue(string param)
            {
                var result = new _DCPValue();
                result.Address = IPAddress.Parse(param);
                return result;
            }

            public IDCPValue CreateValue(IPAddress param)
            {
                var result = new _DCPValue();
                result.Address = param;
                return result;
            }

            public _DCPType()
            {
                Name = "IPAddress";
                Length = 4;
            }
        }
    }
}
