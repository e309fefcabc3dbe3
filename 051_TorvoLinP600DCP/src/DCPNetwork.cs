/*
 * Defines the Network child-option family. It has four shared options built on first access, Name,
 * MAC, IP and DHCP, coded 0x01 to 0x04. It also has a value class that maps a parsed child option
 * back to one of those names. DCPDataHeader creates a Network value when the header's option is
 * DCPDataOption.Network. DCPDataBlock then matches that value against these options to read a
 * string, boolean, address or IP payload.
 */
using System;
using Newtonsoft.Json;
using TorvoLin.Common;
namespace TorvoLin.P600.DCP
{
    //0x20
    //0x01
    public class DCPNetwork
    {
        static _DCPType __DCPType;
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
        static _DCPOption __Name;//00 01
        static _DCPOption __MAC;//00 02
        static _DCPOption __IP;//00 03
        static _DCPOption __DHCP;//00 04
        /// <summary>
        /// Built on first access with its one-byte code; every later read returns the same
        /// instance.
        /// </summary>
        public static _DCPOption Name
        {
            get
            {
                if (__Name == null)
                {
                    __Name = new _DCPOption();
                    __Name.Bytes = new Byte[1] { 0x01 };
                }
                return __Name;
            }
        }
        public static _DCPOption MAC
        {
            get
            {
                if (__MAC == null)
                {
                    __MAC = new _DCPOption();
                    // MAC's code; DCPDataBlock reads either a boolean or an address for this
                    // option, depending on the header length.
                    __MAC.Bytes = new Byte[1] { 0x02 };
                }
                return __MAC;
            }
        }
        public static _DCPOption IP
        {
            get
            {
                if (__IP == null)
                {
                    __IP = new _DCPOption();
                    __IP.Bytes = new Byte[1] { 0x03 };
                }
                return __IP;
            }
        }
        public static _DCPOption DHCP
        {
            get
            {
                if (__DHCP == null)
                {
                    __DHCP = new _DCPOption();
                    // DHCP's code; DCPDataBlock reads its payload as a boolean.
                    __DHCP.Bytes = new Byte[1] { 0x04 };
                }
                return __DHCP;
            }
        }
        #region 值

        public class _DCPValue : DCPValue, IGetValue<String>
        {
            public void GetValue(out String param)
            {
                // DCPValue's == compares content, so values created from an option also return its name.
                if (this == DCPNetwork.Name)
                {
                    param = "Name";
                }
                else if (this == DCPNetwork.MAC)
                {
                    param = "MAC";
                }
                else if (this == DCPNetwork.IP)
                {
                    param = "IP";
                }
                else if (this == DCPNetwork.DHCP)
                {
                    param = "DHCP";
                }
                else
                {
                    // No match gives null, which callers must treat as an unnamed option.
                    param = null;
                }
            }
            public _DCPValue()
            {
                this.Name = "Network";
                // Each Network child option takes one byte at header offset 1.
                this.Length = 1;
            }
        }

        #endregion

        #region 选项

        /// <summary>
        /// 选项
        /// </summary>
        public class _DCPOption : _DCPValue, IDCPOption, ICreateValue
        {
            /// <summary>
            /// Creates a Network value and fills it from this option's byte through CopyFrom; null
            /// or empty bytes skip the copy and return the unfilled value.
            /// </summary>
            public IDCPValue CreateValue()
            {
                var aValue = new _DCPValue();
                var aBytes = this.Bytes;
                if (aBytes == null)
                {
                    return aValue;
                }
                var aCount = aBytes.Length;
                if (aCount == 0)
                {
                    return aValue;
                }
                aValue.CopyFrom(aBytes, 0);
                return aValue;
            }
            public _DCPOption()
            {
            }
        }

        #endregion

        #region 类型

        public class _DCPType : DCPType
        {
            public _DCPType()
            {
                this.Name = "Network";
                this.Length = 1;
            }
        }
        #endregion
    }
}
