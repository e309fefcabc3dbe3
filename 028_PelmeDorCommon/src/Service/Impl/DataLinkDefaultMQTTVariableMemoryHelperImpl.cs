/*
 * Reserves memory for a default MQTT variable and turns it into a global variable address.
 * AddVariable runs four steps in order. GetDataTypeSize asks the common module for the size of the
 * named data type. The memory manager appends a variable of that size in area M3 under category
 * MQTT and returns its block id. GetAbsoluteAddress resolves that block id to an absolute address,
 * and GetAddress asks the global variable module to generate the address token. Each step needs
 * the previous step's result, and any failure leaves the result null. Every call reads its result
 * right after Request() returns, relying on the Success callback having run by then.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkDefaultMQTTVariableMemoryHelper", Type = typeof(IDataLinkDefaultMQTTVariableMemoryHelper))]
    public class DataLinkDefaultMQTTVariableMemoryHelperImpl : IDataLinkDefaultMQTTVariableMemoryHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 控制发现通信组件，CSS模块
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 添加默认MQTT变量的内存变量，MQTT模块
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JToken AddVariable(JToken param)
        {
            log.Debug("添加默认MQTT变量的内存变量...");
            JToken addressJToken = null;
            {
                string parentId = param.Value<string>("ParentId");
                string dataId = param.Value<string>("DataId");
                string dataType = param.Value<string>("DataType");
                // A size of zero means the type is unknown or its record has no Size; negative
                // sizes are refused as well.
                int size = GetDataTypeSize(dataType);
                if (size < 1)
                {
                    log.Error("无法获取默认MQTT变量的大小");
                }
                else
                {
                    log.Debug("调用内存管理模块添加默认MQTT变量的内存变量");
                    string blockId = null;
                    JToken addVariableParam = new JObject();
                    // The memory variable is registered under the database id as DataId, which the
                    // releasers later use to find it.
                    addVariableParam["DataId"] = dataId;
                    addVariableParam["ParentId"] = parentId;
                    // StorageArea, Category and Description are fixed, so every variable made here
                    // lands in the same area and category.
                    addVariableParam["StorageArea"] = "M3";
                    addVariableParam["Category"] = "MQTT";
                    addVariableParam["Size"] = size;
                    addVariableParam["Description"] = "MQTT Variable";
                    ServerClient.
                        CreateRequest("/TMMM2/AppendVariable", addVariableParam).
                        Success(blockIdObject =>
                        {
                            log.Debug("内存管理模块成功添加变量的内存变量");
                            blockId = blockIdObject as string;
                        }).
                        Error(ex =>
                        {
                            log.Error(ex, "内存管理模块未能成功添加变量的内存变量");
                        }).
                        Request();
                    // A null or empty block id means the append failed, and no address is looked
                    // up.
                    if (String.IsNullOrEmpty(blockId))
                    {
                        log.Error("无法添加默认MQTT变量的内存变量");
                    }
                    else
                    {
                        // GetAbsoluteAddress returns -1 on failure; no address is generated then.
                        int addr = GetAbsoluteAddress(blockId);
                        if (addr >= 0)
                        {
                            // The returned token is the one from which the A service reads
                            // AddrOffset and BitOffset.
                            addressJToken = GetAddress(addr);
                        }
                    }
                }
            }
            log.Debug("添加完成");
            return addressJToken;
        }

        /// <summary>
        /// 获取默认MQTT变量的大小，MQTT模块
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public int GetDataTypeSize(string param)
        {
            log.Debug("获取默认MQTT变量的大小...");
            // Zero is the failure value, since the caller accepts only sizes of at least 1.
            int size = 0;
            {
                log.Debug("调用公共模块获取MQTT变量的数据类型");
                JToken dataTypeJToken = null;
                // The type name is sent as it is, and the reply is used only if it is a JToken.
                ServerClient.
                    CreateRequest("/TRSM/GetDataTypeByName", param).
                    Success(dataTypeObject =>
                    {
                        log.Debug("公共模块成功获取MQTT变量的数据类型");
                        dataTypeJToken = dataTypeObject as JToken;
                    }).
                    Error(ex =>
                    {
                        log.Error(ex, "公共模块未能成功获取MQTT变量的数据类型");
                    }).
                    Request();
                if (dataTypeJToken == null)
                {
                    log.Error("无法识别的数据类型：{0}", param);
                }
                else
                {
                    // An absent Size reads as 0, which the caller treats as failure.
                    size = dataTypeJToken.Value<int>("Size");
                }
            }
            log.Debug("获取完成");
            return size;
        }

        /// <summary>
        /// 获取默认MQTT变量的内存变量的绝对地址，MQTT模块
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public int GetAbsoluteAddress(string param)
        {
            // Returns -1 on failure, as 0 is the address of the area's first variable.
            log.Debug("获取默认MQTT变量的内存变量的绝对地址...");
            int addr = -1;
            log.Debug("调用内存管理模块获取变量的绝对地址");
            ServerClient.
                CreateRequest("/TMMM/Variable/GetAbsoluteAddress", param).
                Success(addrObject =>
                {
                    log.Debug("内存管理模块成功获取变量的绝对地址");
                    // The reply is unboxed, which works only when it is a boxed int.
                    addr = (int)addrObject;
                }).
                Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功获取变量的绝对地址");
                }).
                Request();
            log.Debug("获取完成");
            return addr;
        }

        /// <summary>
        /// 获取默认MQTT变量的全局变量地址，MQTT模块
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JToken GetAddress(int param)
        {
            log.Debug("获取默认MQTT变量的全局变量地址...");
            // Null is returned when generation fails or when the reply is not a JToken.
            JToken addressJToken = null;
            log.Debug("调用全局变量模块生成MQTT变量的地址");
            // Only the absolute address is sent; the reply is the token whose AddrOffset and
            // BitOffset the A service reads.
            ServerClient.
                CreateRequest("/CALVOMEX/GenerateAddress", param).
                Success(addressObject =>
                {
                    log.Debug("全局变量模块成功生成MQTT变量的地址");
                    addressJToken = addressObject as JToken;
                }).
                Error(ex =>
                {
                    log.Error(ex, "全局变量模块未能成功生成MQTT变量的地址");
                }).
                Request();
            log.Debug("获取完成");
            return addressJToken;
        }
    }
}
