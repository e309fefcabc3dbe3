/*
 * Models the two-byte Ethertype field and the one Ethertype option the code knows, 0x5448. A
 * lazily created, shared _DCPType describes the field. The shared Option5448 is a _DCPOption
 * holding the bytes 0x54 0x48 and serves as a template: its CreateValue copies those bytes into a
 * fresh _DCPValue. A _DCPValue reports its text through GetValue by comparing itself with that
 * shared option.
 */
namespace TorvoLin.P600.DCP
{
    public class DCPEthertype
    {
        private static _DCPType __DCPType;
        private static _DCPOption __Option5448;


        #region 属性
        
        /// <summary>
        /// 以太帧类型
        /// </summary>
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

        /// <summary>
        /// 以太帧类型TW
        /// </summary>
        public static _DCPOption Option5448
        {
            get
            {
                // Built once on first access, with its bytes set here, so every later read returns
                // this same instance carrying 0x54 0x48.
                if (__Option5448 == null)
                {
                    __Option5448 = new _DCPOption();
                    __Option5448.Bytes = new byte[] { 0x54, 0x48 };
                }

                return __Option5448;
            }

        }


        #endregion

        /// <summary>
        /// 以太帧类型值
        /// </summary>
        public class _DCPValue : DCPValue, IGetValue<string>
        {
            #region 方法


            /// <summary>
            /// 获値方法
            /// </summary>
            /// <returns></returns>
            public void GetValue(out string result)
            {
                // Any other Ethertype yields null rather than a hex string.
                result = null;

                // DCPValue's == compares name, length and bytes, so any value holding the same
                // bytes as the shared option reports "0x5448".
                if (this == DCPEthertype.Option5448)
                {
                    result = "0x5448";
                }
            }

            #endregion

            #region 构造函数
            
            public _DCPValue()
            {
                // Same name and length as _DCPType, so the option, its values and the type all
                // describe the same two-byte field.
                Name = "Ethertype";
                Length = 2;
            }

            #endregion
        }


        /// <summary>
        /// 以太帧类型
        /// </summary>
        public class _DCPOption :_DCPValue, IDCPOption, ICreateValue
        {
            #region IDCPProvider

            /// <summary>
            /// 创建数据泛型数据值对象
            /// </summary>
            /// <returns></returns>
            public IDCPValue CreateValue()
            {
                var value = new _DCPValue();
                // With null or empty bytes, the new value is returned without a copy; otherwise
                // the option's bytes are copied into it from index 0.
                var dataBytes = Bytes;
                if (dataBytes != null)
                {
                    if (dataBytes.Length > 0)
                    {
                        value.CopyFrom(dataBytes, 0);
                        return value;
                    }
                }

                return value;
            }

            #endregion

            public _DCPOption() { }
        }

        /// <summary>
        /// 以太帧类型
        /// </summary>
        public class _DCPType : DCPType
        {
            public _DCPType()
            {
                Name = "Ethertype";
                Length = 2;
            }
        }
    }
}
