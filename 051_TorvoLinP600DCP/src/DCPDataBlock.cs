/*
 * Models one data block: a four-byte DCPDataHeader (option, child option, two-byte length)
 * followed by a payload whose class is chosen from that header. Reading goes header first, because
 * CopyDataFrom needs the parsed option, child option and length to pick the value class and the
 * number of bytes it covers. Writing goes through Bytes, which sizes the buffer from the header's
 * length field and places the payload after the four header bytes. Header and Data are separate
 * settable parts, and the header's length alone decides the output size, whatever Data holds.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using TorvoLin.Common;

namespace TorvoLin.P600.DCP
{
    //0x20
    //数据域
    //选项（1字节）
    //后续选项（1字节）
    //长度（2字节）
    //数据（N字节）
    public class DCPDataBlock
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

        #region 值

        public class _DCPValue : DCPValue
        {
            /// <summary>
            /// Header is parsed first and decides the class of Data; Data stays null until a
            /// recognized option and length have been read.
            /// </summary>
            DCPDataHeader._DCPValue __Header;
            IDCPValue __Data;
            public DCPDataHeader._DCPValue Header
            {
                get
                {
                    return __Header;
                }
                set
                {
                    __Header = value;
                }
            }
            public IDCPValue Data
            {
                get
                {
                    return __Data;
                }
                set
                {
                    __Data = value;
                }
            }

            public override Byte[] Bytes
            {
                get
                {
                    // Starts from the header size. With a header whose length field is 6, the
                    // buffer is 10 bytes: header in bytes 0–3, payload from byte 4. Without a
                    // header the result is four zero bytes.
                    Int32 aLength = 4;
                    if (__Header != null)
                    {
                        DCPLength._DCPValue aDCPLength = __Header.DCPLength;
                        if (aDCPLength != null)
                        {
                            aLength = 4 + aDCPLength.DCPLength;
                        }
                    }
                    var aBytes = new Byte[aLength];
                    if (__Header != null)
                    {
                        __Header.CopyTo(aBytes, 0);
                    }
                    if (__Data != null)
                    {
                        // Data is written at offset 4 whatever its own size; only the header's
                        // length field sets the array size.
                        __Data.CopyTo(aBytes, 4);
                    }
                    return aBytes;
                }
                set
                {
                    var aBytes = value;
                    if (__Header == null)
                    {
                        // Created only when missing, so an existing header object is refilled in
                        // place.
                        __Header = new DCPDataHeader._DCPValue();
                    }
                    __Header.CopyFrom(aBytes, 0);
                    // Parses the payload after the header; the returned count is not used here.
                    CopyDataFrom(aBytes, 0);
                }
            }
            public override Int32 Length
            {
                // Derived from the header in the same way as Bytes, for example 4 + 6 = 10. The
                // setter discards any assigned value, so the constructor's Length = 4 leaves
                // nothing stored.
                get
                {
                    Int32 aLength = 4;
                    if (__Header != null)
                    {
                        DCPLength._DCPValue aDCPLength = __Header.DCPLength;
                        if (aDCPLength != null)
                        {
                            aLength = 4 + aDCPLength.DCPLength;
                        }
                    }
                    return aLength;
                }
                set
                {

                }
            }
            /// <summary>
            /// Parses the header at index and the payload at index + 4, then returns the bytes
            /// consumed: 4 plus the payload count. For a Device/Category header with length 6 it
            /// reads a six-byte string and returns 10. For an option it does not recognize, it
            /// returns 4.
            /// </summary>
            public override Int32 CopyFrom(Byte[] source, Int32 index)
            {
                if (__Header == null)
                {
                    __Header = new DCPDataHeader._DCPValue();
                }
                __Header.CopyFrom(source, index);
                Int32 aLength = 4 + CopyDataFrom(source, index);
                return aLength;
            }

            // 按选项和长度读取数据，返回数据的长度，未读取时返回0
            Int32 CopyDataFrom(Byte[] source, Int32 index)
            {
                // Every early return below leaves __Data untouched, so a payload from an earlier
                // read survives a read that stops early.
                var aOption = __Header.Option;
                if (aOption == null)
                {
                    return 0;
                }
                // The child option is whatever DCPDataHeader created for this option; a header
                // with an unrecognized option has none, and parsing stops here.
                var aChildOption = __Header.ChildOption as DCPValue;
                if (aChildOption == null)
                {
                    return 0;
                }
                DCPLength._DCPValue aDCPLength = __Header.DCPLength;
                if (aDCPLength == null)
                {
                    return 0;
                }
                // A zero length field means no payload: nothing is read and 0 is returned.
                Int32 aCount = aDCPLength.DCPLength;
                if (aCount < 1)
                {
                    return 0;
                }
                // The payload starts right after the four header bytes.
                var aIndex = index + 4;
                // Options and child options are matched with == against the shared instances in
                // each family class. Variable-length payloads (strings, Scan) use the
                // three-argument CopyFrom bounded by aCount, and fixed-size ones use the
                // two-argument form.
                if (aOption == DCPDataOption.Network)
                {
                    if (aChildOption == DCPNetwork.Name)
                    {
                        __Data = new DCPString._DCPValue();
                        __Data.CopyFrom(source, aIndex, aCount);
                    }
                    else if (aChildOption == DCPNetwork.MAC)
                    {
                        // MAC accepts a boolean-sized or an address-sized payload, picked by the
                        // header length alone; any other length returns 0.
                        if (aCount == DCPBoolean.DCPType.Length)
                        {
                            __Data = new DCPBoolean._DCPValue();
                            __Data.CopyFrom(source, aIndex);
                        }
                        else if (aCount == DCPAddress.DCPType.Length)
                        {
                            __Data = new DCPAddress._DCPValue();
                            __Data.CopyFrom(source, aIndex);
                        }
                        else
                        {
                            return 0;
                        }
                    }
                    else if (aChildOption == DCPNetwork.IP)
                    {
                        // IP follows the same rule as MAC, with DCPIP as the full-size value.
                        if (aCount == DCPBoolean.DCPType.Length)
                        {
                            __Data = new DCPBoolean._DCPValue();
                            __Data.CopyFrom(source, aIndex);
                        }
                        else if (aCount == DCPIP.DCPType.Length)
                        {
                            __Data = new DCPIP._DCPValue();
                            __Data.CopyFrom(source, aIndex);
                        }
                        else
                        {
                            return 0;
                        }
                    }
                    else if (aChildOption == DCPNetwork.DHCP)
                    {
                        // DHCP reads a boolean without checking aCount against the boolean's
                        // length.
                        __Data = new DCPBoolean._DCPValue();
                        __Data.CopyFrom(source, aIndex);
                    }
                    else
                    {
                        return 0;
                    }
                }
                else if (aOption == DCPDataOption.Device)
                {
                    // Device.Option has no branch here, so a header with that child option reaches
                    // the else and returns 0.
                    if (aChildOption == DCPDevice.Category)
                    {
                        __Data = new DCPString._DCPValue();
                        __Data.CopyFrom(source, aIndex, aCount);
                    }
                    else if (aChildOption == DCPDevice.Name)
                    {
                        // A Name payload of exactly the boolean length is read as a boolean; any
                        // other length is read as a string of aCount bytes.
                        if (aCount == DCPBoolean.DCPType.Length)
                        {
                            __Data = new DCPBoolean._DCPValue();
                            __Data.CopyFrom(source, aIndex);
                        }
                        else
                        {
                            __Data = new DCPString._DCPValue();
                            __Data.CopyFrom(source, aIndex, aCount);
                        }
                    }
                    else if (aChildOption == DCPDevice.SerialNumber)
                    {
                        __Data = new DCPString._DCPValue();
                        __Data.CopyFrom(source, aIndex, aCount);
                    }
                    else if (aChildOption == DCPDevice.Host)
                    {
                        // Host and Position read fixed-size values; aCount is not passed to their
                        // CopyFrom.
                        __Data = new DCPHost._DCPValue();
                        __Data.CopyFrom(source, aIndex);
                    }
                    else if (aChildOption == DCPDevice.Position)
                    {
                        __Data = new DCPPosition._DCPValue();
                        __Data.CopyFrom(source, aIndex);
                    }
                    else if (aChildOption == DCPDevice.SoftwareVersion)
                    {
                        __Data = new DCPString._DCPValue();
                        __Data.CopyFrom(source, aIndex, aCount);
                    }
                    else if (aChildOption == DCPDevice.HardwareVersion)
                    {
                        __Data = new DCPString._DCPValue();
                        __Data.CopyFrom(source, aIndex, aCount);
                    }
                    else
                    {
                        return 0;
                    }
                }
                else if (aOption == DCPDataOption.Control)
                {
                    // Blink accepts a boolean-sized or a DCPBlink-sized payload, matched by the
                    // header length.
                    if (aChildOption == DCPControl.Blink)
                    {
                        if (aCount == DCPBoolean.DCPType.Length)
                        {
                            __Data = new DCPBoolean._DCPValue();
                            __Data.CopyFrom(source, aIndex);
                        }
                        else if (aCount == DCPBlink.DCPType.Length)
                        {
                            __Data = new DCPBlink._DCPValue();
                            __Data.CopyFrom(source, aIndex);
                        }
                        else
                        {
                            return 0;
                        }
                    }
                }
                else if (aOption == DCPDataOption.Broadcast)
                {
                    if (aChildOption == DCPBroadcast.Time)
                    {
                        // Time is read as a boolean or as an eight-byte DCPTime, chosen by the
                        // header length; other lengths return 0.
                        if (aCount == DCPBoolean.DCPType.Length)
                        {
                            __Data = new DCPBoolean._DCPValue();
                            __Data.CopyFrom(source, aIndex);
                        }
                        else if (aCount == DCPTime.DCPType.Length)
                        {
                            __Data = new DCPTime._DCPValue();
                            __Data.CopyFrom(source, aIndex);
                        }
                        else
                        {
                            return 0;
                        }
                    }
                    else if (aChildOption == DCPBroadcast.Scan)
                    {
                        // Scan takes all aCount bytes, whatever their number.
                        __Data = new DCPScan._DCPValue();
                        __Data.CopyFrom(source, aIndex, aCount);
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    return 0;
                }
                // Reports the header's length as the payload count, not a size measured from the
                // value that was read.
                return aCount;
            }
            public _DCPValue()
            {
                this.Name = "DataBlock";
                this.Length = 4;
            }
        }

        #endregion

        #region 类型

        public class _DCPType : DCPType
        {
            public _DCPType()
            {
                this.Name = "DataBlock";
                this.Length = 4;
            }
        }
        #endregion
    }
}
