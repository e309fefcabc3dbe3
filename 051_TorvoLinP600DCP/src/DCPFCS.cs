/*
 * Models the four-byte FCS field that closes a layer-2 frame. The lazily created, shared _DCPType
 * builds _DCPValue instances through CreateValue. Each value holds no data of its own: it always
 * reads as four zero bytes and reports the fixed text FCS.
 */
namespace TorvoLin.P600.DCP
{
    /// <summary>
    /// 校验
    /// </summary>
    public class DCPFCS
    {
        private static _DCPType __DCPType;
        

        #region 属性
        
        /// <summary>
        /// 校验类型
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

        #endregion

        /// <summary>
        /// 校验值
        /// </summary>
        public class _DCPValue : DCPValue, IGetValue<string>
        {

            #region 属性
            
            /// <summary>
            /// 数据字节数组
            /// </summary>
            public override byte[] Bytes
            {
                get
                {
                    // A new zero array is returned on each read, so a caller that modifies it does
                    // not affect later reads.
                    return new byte[4];
                }
                // Assignments are discarded, so bytes read from a received frame are not kept in
                // this value.
                set
                {

                }
            }

            #endregion


            #region 方法



            /// <summary>
            /// 获値方法
            /// </summary>
            /// <returns></returns>
            public void GetValue(out string result)
            {
                // The text is constant and does not reflect any checksum.
                result = "FCS";
            }

            #endregion

            #region 构造函数

            public _DCPValue()
            {
                Name = "FCS";
                Length = 4;
            }

            #endregion
        }

        /// <summary>
        /// 校验类型
        /// </summary>
        public class _DCPType : DCPType,
            ICreateValue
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

            #endregion

            public _DCPType()
            {
                Name = "FCS";
                Length = 4;
            }
        }
    }
}
