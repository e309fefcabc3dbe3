/*
 * Defines the Control child-option family, which has a single option, Blink, built lazily with
 * byte 0x01 and then shared. DCPDataHeader creates a Control _DCPValue when the header's option is
 * DCPDataOption.Control. DCPDataBlock matches it against Blink to pick a boolean or DCPBlink
 * payload by length.
 */
using System;
using Newtonsoft.Json;
using TorvoLin.Common;

namespace TorvoLin.P600.DCP
{
    //0x20
    //0x05
    public class DCPControl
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
        static _DCPOption __Blink;//00 01 (文档中有相反的数据)
        public static _DCPOption Blink
        {
            get
            {
                if (__Blink == null)
                {
                    __Blink = new _DCPOption();
                    // This byte is written in the header's child-option position; DCPDataBlock
                    // compares parsed child options with this one shared instance.
                    __Blink.Bytes = new Byte[1] { 0x01 };
                }
                return __Blink;
            }
        }
        #region 值

        public class _DCPValue : DCPValue, IGetValue<String>
        {
            public void GetValue(out String param)
            {
                // Any value not matching Blink gives null, so callers must cope with a missing
                // name.
                if (this == DCPControl.Blink)
                {
                    param = "Blink";
                }
                else
                {
                    param = null;
                }
            }
            public _DCPValue()
            {
                this.Name = "Control";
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
            /// Returns a new Control value filled from this option's byte through CopyFrom; null or
            /// empty bytes skip the copy and return the unfilled value.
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
                this.Name = "Control";
                this.Length = 1;
            }
        }
        #endregion
    }
}
