/*
 * Defines the Broadcast child-option family. It has a one-byte type descriptor and two shared
 * options, Time and Scan, each built on first access. It also has the value class that turns a
 * parsed byte back into a name. DCPDataHeader creates a _DCPValue of this class when the header's
 * option equals DCPDataOption.Broadcast. DCPDataBlock then compares that value with Time and Scan
 * to decide how the payload bytes are read.
 */
using System;
using Newtonsoft.Json;
using TorvoLin.Common;

namespace TorvoLin.P600.DCP
{
    //0x20
    //0x03
    public class DCPBroadcast
    {
        static _DCPType __DCPType;
        public static _DCPType DCPType
        {
            get
            {
                // Built once; every later read returns the same instance, which the rest of the
                // code compares against.
                if (__DCPType == null)
                {
                    __DCPType = new _DCPType();
                }
                return __DCPType;
            }
        }
        static _DCPOption __Time;
        static _DCPOption __Scan;
        public static _DCPOption Time
        {
            get
            {
                if (__Time == null)
                {
                    __Time = new _DCPOption();
                    // The single byte is the code this option carries in the header's child-option
                    // position, offset 1.
                    __Time.Bytes = new Byte[1] { 0x01 };
                }
                return __Time;
            }
        }
        public static _DCPOption Scan
        {
            get
            {
                if (__Scan == null)
                {
                    __Scan = new _DCPOption();
                    __Scan.Bytes = new Byte[1] { 0xff };//无效值
                }
                return __Scan;
            }
        }
        #region 值

        public class _DCPValue : DCPValue, IGetValue<String>
        {
            public void GetValue(out String param)
            {
                // Uses DCPValue's == against the shared options; a value matching neither option
                // yields null rather than a name, so callers must handle null.
                if (this == DCPBroadcast.Time)
                {
                    param = "Time";
                }
                else if (this == DCPBroadcast.Scan)
                {
                    param = "Scan";
                }
                else
                {
                    param = null;
                }
            }
            public _DCPValue()
            {
                this.Name = "Broadcast";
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
            /// Builds a fresh value (name Broadcast, length 1) and fills it from this option's byte
            /// through CopyFrom; with null or empty bytes the copy is skipped and the unfilled
            /// value is returned.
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
                this.Name = "Broadcast";
                this.Length = 1;
            }
        }
        #endregion
    }
}
