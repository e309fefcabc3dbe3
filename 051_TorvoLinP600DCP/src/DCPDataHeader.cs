/*
 * Parses and builds the four-byte header in front of each data block: the option byte at offset 0,
 * the child-option byte at 1 and the two-byte length at 2. The option is read first because its
 * value decides which family's value class (Network, Device, Control or Broadcast) holds the child
 * option. DCPDataBlock reads this header and then uses all three parts to choose and size its
 * payload.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace TorvoLin.P600.DCP
{
    //0x20
    //数据域
    //选项（1字节）
    //后续选项（1字节）
    //长度（2字节）
    public class DCPDataHeader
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
            /// Each part is null until it is set or parsed; Bytes writes zeros for any part that is
            /// null.
            /// </summary>
            DCPDataOption._DCPValue __Option;
            IDCPValue __ChildOption;
            DCPLength._DCPValue __DCPLength;
            public DCPDataOption._DCPValue Option
            {
                get
                {
                    return __Option;
                }
                set
                {
                    __Option = value;
                }
            }
            public IDCPValue ChildOption
            {
                get
                {
                    return __ChildOption;
                }
                set
                {
                    __ChildOption = value;
                }
            }
            public DCPLength._DCPValue DCPLength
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
            public override Byte[] Bytes
            {
                get
                {
                    // Always four bytes, and a missing part leaves its bytes zero. For example,
                    // with only Option set, the result is the option byte followed by three zeros.
                    var aBytes = new Byte[4];
                    if (__Option != null)
                    {
                        __Option.CopyTo(aBytes, 0);
                    }
                    if (__ChildOption != null)
                    {
                        __ChildOption.CopyTo(aBytes, 1);
                    }
                    if (__DCPLength != null)
                    {
                        __DCPLength.CopyTo(aBytes, 2);
                    }
                    return aBytes;
                }
                set
                {
                    var aBytes = value;
                    #region DCPOption
                    {
                        // 选项
                        if (__Option == null)
                        {
                            // Reused when present, so parsing refills the same option object.
                            __Option = new DCPDataOption._DCPValue();
                        }
                        __Option.CopyFrom(aBytes, 0);
                    }
                    {
                        // The family is picked by comparing the parsed option with the shared
                        // DCPDataOption instances; each parse replaces the child value with a new
                        // one.
                        if (__Option == DCPDataOption.Network)
                        {
                            __ChildOption = new DCPNetwork._DCPValue();
                        }
                        else if (__Option == DCPDataOption.Device)
                        {
                            __ChildOption = new DCPDevice._DCPValue();
                        }
                        else if (__Option == DCPDataOption.Control)
                        {
                            __ChildOption = new DCPControl._DCPValue();
                        }
                        else if (__Option == DCPDataOption.Broadcast)
                        {
                            __ChildOption = new DCPBroadcast._DCPValue();
                        }
                        else
                        {
                            // An unknown option leaves no child option, so byte 1 is not read and
                            // DCPDataBlock will not parse a payload.
                            __ChildOption = null;
                        }
                        if (__ChildOption != null)
                        {
                            __ChildOption.CopyFrom(aBytes, 1);
                        }
                    }
                    {
                        // 长度
                        if (__DCPLength == null)
                        {
                            __DCPLength = new DCPLength._DCPValue();
                        }
                        // The length is still read from offset 2 when the option is unknown.
                        __DCPLength.CopyFrom(aBytes, 2);
                    }
                    #endregion
                }
            }
            public _DCPValue()
            {
                this.Name = "DataHeader";
                this.Length = 4;
            }
        }

        #endregion

        #region 类型

        public class _DCPType : DCPType, ICreateValue
        {
            /// <summary>
            /// Returns an empty header with all parts null; its Bytes are four zeros until the
            /// parts are set.
            /// </summary>
            public IDCPValue CreateValue()
            {
                return new _DCPValue();
            }
            public _DCPType()
            {
                this.Name = "DataHeader";
                this.Length = 4;
            }
        }
        #endregion
    }
}
