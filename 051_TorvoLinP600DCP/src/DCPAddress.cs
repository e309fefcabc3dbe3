/*
 * Models the six-byte MAC address field of a layer-2 frame. The nested _DCPType describes the
 * field (name MACAddress, length 6) and acts as a factory, building _DCPValue instances that are
 * empty, parsed from text or wrapping a PhysicalAddress. Each _DCPValue holds one PhysicalAddress
 * and exposes it as raw bytes for frame assembly, or as text through SetValue and GetValue. One
 * _DCPType is created lazily and shared through the static DCPType property.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;

namespace TorvoLin.P600.DCP
{
    /// <summary>
    /// 二层地址
    /// </summary>
    public class DCPAddress
    {
        private static _DCPType __DCPType;
        

        #region 属性
        
        /// <summary>
        /// 二层地址类型
        /// </summary>
        public static _DCPType DCPType
        {
            // Created on the first read and returned on every later read, so all callers share one
            // type descriptor.
            get
            {
                if (__DCPType == null)
                {
                    __DCPType = new _DCPType();
                }

                return __DCPType;
            }
        }

        #endregion

        /// <summary>
        /// MAC地址
        /// </summary>
        public class _DCPValue : DCPValue, ISetValue<string>,IGetValue<string>
        {
            private PhysicalAddress __Address;


            #region 属性

            /// <summary>
            /// 设置Mac地址
            /// </summary>
            public PhysicalAddress Address
            {
                get
                {
                    return __Address;
                }
                set
                {
                    __Address = value;
                }
            }
            
            /// <summary>
            /// 数据字节数组
            /// </summary>
            public override byte[] Bytes
            {
                get
                {
                    // With no address set, the field still yields six zero bytes, so a frame built
                    // before the address is known keeps its fixed layout.
                    if (__Address != null)
                    {
                        return __Address.GetAddressBytes();
                    }
                    else
                    {
                        return new byte[6];
                    }
                }
                set
                {
                    // Replaces any earlier address with one built from the given bytes.
                    __Address = new PhysicalAddress(value);
                }
            }

            #endregion


            #region 方法

            /// <summary>
            /// 赋值方法
            /// </summary>
            /// <param name="param"></param>
            public void SetValue(string param)
            {
                var paramText = param;

                // Colon-separated text such as 00:1A:2B:3C:4D:5E is rewritten to
                // 00-1A-2B-3C-4D-5E, the hyphen form PhysicalAddress.Parse accepts; param must not
                // be null, and text that Parse rejects throws.
                if (param.Contains(":"))
                {
                    paramText = param.Replace(":", "-");
                }

                __Address = PhysicalAddress.Parse(paramText);
            }

            /// <summary>
            /// 获値方法
            /// </summary>
            /// <returns></returns>
            public void GetValue(out string param)
            {
                // Yields null when no address is set; otherwise PhysicalAddress.ToString gives hex
                // digits without separators, so 00-1A-2B-3C-4D-5E reads back as 001A2B3C4D5E.
                param = null;

                if (__Address != null)
                {
                    param = __Address.ToString();
                }
            }

            #endregion

            #region 构造函数
            
            public _DCPValue()
            {
                Name = "MACAddress";
                // Name and Length match the _DCPType values, so a value and its type describe the
                // same six-byte field.
                Length = 6;
            }

            #endregion
        }
        

        /// <summary>
        /// MAC地址类型
        /// </summary>
        public class _DCPType : DCPType,
            ICreateValue,
            ICreateValue<string>,
            ICreateValue<PhysicalAddress>
        {
            #region IDCPProvider

            /// <summary>
            /// 创建默认泛型数据值对象
            /// </summary>
            /// <returns></returns>
            public IDCPValue CreateValue()
            {
                return new _DCPValue();
            }

            /// <summary>
            /// 创建文本泛型数据值对象
            /// </summary>
            /// <param name="param"></param>
            /// <returns></returns>
            public IDCPValue CreateValue(string param)
            {
                var paramText = param;

                // This is the same colon-to-hyphen rewrite as SetValue, done before any value is
                // created, so bad text throws without producing an object.
                if (param.Contains(":"))
                {
                    paramText = param.Replace(":", "-");
                }

                var value = new _DCPValue();
                value.Address = PhysicalAddress.Parse(paramText);

                return value;
            }

             /// <summary>
            /// 创建地址泛型数据值对象
            /// </summary>
            /// <param name="param"></param>
            /// <returns></returns>
            public IDCPValue CreateValue(PhysicalAddress param)
            {
                var value = new _DCPValue();
                // The PhysicalAddress is stored by reference; a null one leaves the value reading
                // as six zero bytes.
                value.Address = param;

                return value;
            }

            #endregion

            public _DCPType()
            {
                Name = "MACAddress";
                Length = 6;
            }
        }
    }
}
