/*
 * Defines the Device child-option family. It has eight shared options, each built on first access
 * with a one-byte code from 0x01 to 0x08, and a value class that turns a parsed child option back
 * into a name. DCPDataHeader creates a Device _DCPValue when the header's option is
 * DCPDataOption.Device. DCPDataBlock compares that value with these options to choose the payload
 * class. Because each option is itself a value, CreateValue can copy an option's code into a new,
 * separate value.
 */
using System;
using Newtonsoft.Json;
using TorvoLin.Common;

namespace TorvoLin.P600.DCP
{
    //0x20
    //0x02
    public class DCPDevice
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
        static _DCPOption __Category;//00 01
        static _DCPOption __Name;//00 02
        static _DCPOption __SerialNumber;//00 03
        static _DCPOption __Host;//00 04
        static _DCPOption __Option;//00 05
        static _DCPOption __Position;
        static _DCPOption __SoftwareVersion;//00 07
        static _DCPOption __HardwareVersion;//00 08
        /// <summary>
        /// Every getter builds its option once and then returns that instance, so comparisons and
        /// CreateValue calls share one object per code.
        /// </summary>
        public static _DCPOption Category
        {
            get
            {
                if (__Category == null)
                {
                    __Category = new _DCPOption();
                    // The code written at the header's child-option offset for this option.
                    __Category.Bytes = new Byte[1] { 0x01 };
                }
                return __Category;
            }
        }
        public static _DCPOption Name
        {
            get
            {
                if (__Name == null)
                {
                    __Name = new _DCPOption();
                    __Name.Bytes = new Byte[1] { 0x02 };
                }
                return __Name;
            }
        }
        public static _DCPOption SerialNumber
        {
            get
            {
                if (__SerialNumber == null)
                {
                    __SerialNumber = new _DCPOption();
                    __SerialNumber.Bytes = new Byte[1] { 0x03 };
                }
                return __SerialNumber;
            }
        }
        public static _DCPOption Host
        {
            get
            {
                if (__Host == null)
                {
                    __Host = new _DCPOption();
                    __Host.Bytes = new Byte[1] { 0x04 };
                }
                return __Host;
            }
        }
        /// <summary>
        /// Option has a code and a name here, but DCPDataBlock has no payload branch for it.
        /// </summary>
        public static _DCPOption Option
        {
            get
            {
                if (__Option == null)
                {
                    __Option = new _DCPOption();
                    __Option.Bytes = new Byte[1] { 0x05 };
                }
                return __Option;
            }
        }
        /// <summary>
        /// 设备定位信息
        /// </summary>
        public static _DCPOption Position
        {
            get
            {
                if (__Position == null)
                {
                    __Position = new _DCPOption();
                    // Position uses code 0x06, between Option and SoftwareVersion.
                    __Position.Bytes = new Byte[1] { 0x06 };
                }
                return __Position;
            }
        }
        public static _DCPOption SoftwareVersion
        {
            get
            {
                if (__SoftwareVersion == null)
                {
                    __SoftwareVersion = new _DCPOption();
                    __SoftwareVersion.Bytes = new Byte[1] { 0x07 };
                }
                return __SoftwareVersion;
            }
        }
        public static _DCPOption HardwareVersion
        {
            get
            {
                if (__HardwareVersion == null)
                {
                    __HardwareVersion = new _DCPOption();
                    __HardwareVersion.Bytes = new Byte[1] { 0x08 };
                }
                return __HardwareVersion;
            }
        }
        #region 值

        public class _DCPValue : DCPValue, IGetValue<String>
        {
            public void GetValue(out String param)
            {
                // Checks the eight shared options in turn with DCPValue's ==; a value matching
                // none of them gives null.
                if (this == DCPDevice.Category)
                {
                    param = "Category";
                }
                else if (this == DCPDevice.Name)
                {
                    param = "Name";
                }
                else if (this == DCPDevice.SerialNumber)
                {
                    param = "SerialNumber";
                }
                else if (this == DCPDevice.Host)
                {
                    param = "Host";
                }
                else if (this == DCPDevice.Option)
                {
                    param = "Option";
                }
                else if (this == DCPDevice.Position)
                {
                    param = "Position";
                }
                else if (this == DCPDevice.SoftwareVersion)
                {
                    param = "SoftwareVersion";
                }
                else if (this == DCPDevice.HardwareVersion)
                {
                    param = "HardwareVersion";
                }
                else
                {
                    param = null;
                }
            }
            public _DCPValue()
            {
                // Every Device child option occupies one byte of the header.
                this.Name = "Device";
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
            /// Creates a Device value and fills it from this option's byte through CopyFrom. With
            /// null or empty bytes the copy is skipped, and the value keeps only its name and its
            /// length of 1.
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
                // Type descriptor matching the value class: name Device, one byte.
                this.Name = "Device";
                this.Length = 1;
            }
        }
        #endregion
    }
}
