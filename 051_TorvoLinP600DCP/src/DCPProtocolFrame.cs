/*
 * Assembles and splits a layer-2 frame made of five segments: receiver address, sender address,
 * Ethertype, data and FCS. The nested _DCPValue keeps one object per segment. Reading Bytes lays
 * the segments out at fixed offsets in a new array; writing Bytes, directly or through CopyFrom,
 * creates any missing segment and fills each one from its offset. The layout is 6 + 6 + 2 header
 * bytes, then the data, then 4 FCS bytes, so a frame without data is 18 bytes. A shared, lazily
 * created _DCPType describes the frame and creates empty values.
 */
using System;
using System.Collections.Generic;

namespace TorvoLin.P600.DCP
{
    /// <summary>
    /// T一帧对象
    /// </summary>
    public class DCPProtocolFrame
    {
        private static _DCPType __DCPType;

        #region 属性

        /// <summary>
        /// 二层链路帧类型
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
        /// 二层链路帧对象
        /// </summary>
        public class _DCPValue : DCPValue
        {
            /// <summary>
            /// Segment objects; any of them may be null when a frame is built by hand, and a null
            /// segment leaves its bytes as zeros in the output of Bytes.
            /// </summary>
            private DCPAddress._DCPValue __Sender;
            private DCPAddress._DCPValue __Receiver;
            private DCPEthertype._DCPValue __Ethertype;
            private DCPDataFrame._DCPValue __Data;
            private DCPFCS._DCPValue __FCS;


            #region 属性
            
            /// <summary>
            /// 发送者
            /// </summary>
            public DCPAddress._DCPValue Sender
            {
                get
                {
                    return __Sender;
                }
                set
                {
                    __Sender = value;
                }
            }

            /// <summary>
            /// 接受者
            /// </summary>
            public DCPAddress._DCPValue Receiver
            {
                get
                {
                    return __Receiver;
                }
                set
                {
                    __Receiver = value;
                }
            }

            /// <summary>
            /// 协议帧类型
            /// </summary>
            public DCPEthertype._DCPValue Ethertype
            {
                get
                {
                    return __Ethertype;
                }
                set
                {
                    __Ethertype = value;
                }
            }
            
            /// <summary>
            /// 数据段
            /// </summary>
            public DCPDataFrame._DCPValue Data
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

            /// <summary>
            /// FCS校验段
            /// </summary>
            public DCPFCS._DCPValue FCS
            {
                get
                {
                    return __FCS;
                }
                set
                {
                    __FCS = value;
                }
            }


            /// <summary>
            /// 数据字节数组
            /// </summary>
            public override byte[] Bytes
            {
                get
                {
                    // Without a data segment, the frame is the 14-byte header plus 4 FCS bytes;
                    // with 40 data bytes it is 14 + 40 + 4 = 58.
                    var dataLen = 12 + 2 + 4;

                    if (__Data != null)
                    {
                        dataLen = 12 + 2 + __Data.Length + 4;
                    }

                    var result = new byte[dataLen];

                    if (__Receiver != null)
                    {
                        // The receiver goes first at offset 0 and the sender at 6, matching the
                        // Ethernet order of destination before source.
                        __Receiver.CopyTo(result, 0);
                    }

                    if (__Sender != null)
                    {
                        Sender.CopyTo(result, 6);
                    }

                    if (__Ethertype != null)
                    {
                        __Ethertype.CopyTo(result, 12);
                    }

                    if (__Data != null)
                    {
                        // Data starts right after the Ethertype at 14; the data segment's Length,
                        // read above, must match what its CopyTo writes, or the FCS will not
                        // directly follow the data.
                        __Data.CopyTo(result, 14);
                    }

                    if (__FCS != null)
                    {
                        // dataLen - 4 puts the FCS in the last four bytes, which is offset 54 in
                        // the 58-byte example.
                        __FCS.CopyTo(result,dataLen-4);
                    }

                    return result;
                }
                set
                {
                    var sourceData = value;
                    // Segments that already exist are reused and refilled in place rather than
                    // replaced.
                    if (__Receiver == null)
                    {
                        __Receiver = new DCPAddress._DCPValue();
                    }

                    // The fixed header offsets 0, 6 and 12 assume the array holds at least 14
                    // bytes.
                    __Receiver.CopyFrom(sourceData, 0);
                    
                    if (__Sender == null)
                    {
                        __Sender = new DCPAddress._DCPValue();
                    }

                    __Sender.CopyFrom(sourceData, 6);
                    
                    if (__Ethertype == null)
                    {
                        __Ethertype = new DCPEthertype._DCPValue();
                    }

                    __Ethertype.CopyFrom(sourceData, 12);
                    
                    if (__Data == null)
                    {
                        __Data = new DCPDataFrame._DCPValue();
                    }

                    // The count returned by the data segment's CopyFrom decides where the FCS
                    // starts: 40 data bytes put it at 14 + 40 = 54.
                    var dataLen = __Data.CopyFrom(sourceData, 14);

                    if (__FCS == null)
                    {
                        __FCS = new DCPFCS._DCPValue();
                    }

                    var index = 14 + dataLen;
                    // The FCS is read only when at least one byte remains after the data;
                    // otherwise the FCS object is created but left unfilled.
                    if (index < sourceData.Length)
                    {
                        __FCS.CopyFrom(sourceData,index);
                    }
                }
            }

            /// <summary>
            /// 数据段长度
            /// </summary>
            public override int Length
            {
                get
                {
                    // Length is derived from the segments as 18 plus the data length, so the
                    // constructor's Length = 18 and any later assignment have no effect.
                    var dataLen = 18;

                    if (__Data != null)
                    {
                        dataLen = 18 + __Data.Length;
                    }

                    return dataLen;
                }
                set
                {
                }
            }

            #endregion

            
            #region 方法

            /// <summary>
            /// 从源复制数据
            /// </summary>
            /// <param name="source">源数据</param>
            /// <param name="index">源数据起始索引</param>
            public override int CopyFrom(byte[] source, int index)
            {
                // Takes every byte from index to the end of source and parses them through the
                // Bytes setter; a null or empty source returns 0 without touching the segments.
                var length = 0;

                if (source == null)
                {
                    return length;
                }

                var dataLen = source.Length;
                if (dataLen < 1)
                {
                    return length;
                }

                // dataLen starts as the whole source length, so index + dataLen passes the end
                // whenever index > 0 and is cut back: a 64-byte source at index 10 yields 54
                // bytes.
                var endIndex = index + dataLen;
                var maxLen = source.Length;
                if (maxLen < endIndex)
                {
                    dataLen = maxLen - index;
                }

                var value = new byte[dataLen];

                for (var x = 0; x < dataLen; x++)
                {
                    var newIndex = index + x;
                    value[x] = source[newIndex];
                }

                // Assigning Bytes splits the copy into the five segments.
                Bytes = value;

                length = dataLen;

                // The returned count is the number of source bytes consumed, from index to the
                // end, not the frame's computed Length.
                return length;
            }

            #endregion

            #region 构造函数
            
            public _DCPValue()
            {
                Name = "ProtocolFrame";
                Length = 18;
            }

            #endregion
        }

        /// <summary>
        /// 二层链路帧类型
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
                Name = "ProtocolFrame";
                Length = 18;
            }
        }
    }
}
