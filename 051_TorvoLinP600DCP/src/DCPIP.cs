/*
 * Combines three 4-byte addresses into one 12-byte value: IPAddress at offset 0, Subnet at offset
 * 4 and Gateway at offset 8, each held as a DCPIPAddress value. Reading writes each present part
 * at its offset. Writing decodes every part from the same offsets.
 */
namespace TorvoLin.P600.DCP
{
    public class DCPIP
    {
        private static _DCPType __DCPType;
        public static _DCPType DCPType { get { if (__DCPType == null) { __DCPType = new _DCPType(); }; return __DCPType; } }

        public class _DCPValue : DCPValue
        {
            private DCPIPAddress._DCPValue __IPAddress;
            public DCPIPAddress._DCPValue IPAddress
            {
                get { return __IPAddress; }
                set { __IPAddress = value; }
            }

            private DCPIPAddress._DCPValue __Subnet;
            public DCPIPAddress._DCPValue Subnet
            {
                get { return __Subnet; }
                set { __Subnet = value; }
            }

            private DCPIPAddress._DCPValue __Gateway;
            public DCPIPAddress._DCPValue Gateway
            {
                get { return __Gateway; }
                set { __Gateway = value; }
            }

            public override byte[] Bytes
            {
                get
                {
                    // A null part leaves its four bytes zero, so an unset gateway reads as zeros
                    // within the 12-byte result.
                    var result = new byte[12];
                    if (__IPAddress != null) { __IPAddress.CopyTo(result, 0); }
                    if (__Subnet != null) { __Subnet.CopyTo(result, 4); }
                    if (__Gateway != null) { __Gateway.CopyTo(result, 8); }
                    return result;
                }
                set
                {
                    var source = value;
                    // Each missing part is created before it decodes, so after a set all three
                    // parts are non-null; parts that already existed are reused rather than
                    // replaced.
                    if (__IPAddress == null) { __IPAddress = new DCPIPAddress._DCPValue(); }
                    __IPAddress.CopyFrom(source, 0);
                    if (__Subnet == null) { __Subnet = new DCPIPAddress._DCPValue(); }
                    __Subnet.CopyFrom(source, 4);
                    if (__Gateway == null) { __Gateway = new DCPIPAddress._DCPValue(); }
                    __Gateway.CopyFrom(source, 8);
                }
            }

            public _DCPValue()
            {
                Name = "IP";
                Length = 12;
            }
        }

        public class _DCPType : DCPType
        {
            public _DCPType()
            {
                Name = "IP";
                Length = 12;
            }
        }
    }
}
