/*
 * Turns a group's variable rows from the database module into the variable objects sent to the
 * global variable manager. GetVariableList queries /Global/GetVariableList with the group DataId
 * and maps each row through GetVariable. GetVariable reads the stored fields, asks
 * /CALVOMEX/JoinAddress to build an address string from DataType, StorageArea, AddrOffset and
 * BitOffset, and returns an object holding DataId, VariableId, VariableName, GroupName, DataType,
 * DefaultValue, Address, OPC and Description. Every variable therefore costs one extra bus
 * request, and the list comes back as a JArray, or as null when nothing was built.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.CALVOMEX.Service.Impl
{
    /// <summary>
    /// 全局变量数据链接服务实现
    /// </summary>
    [AppService(Name = "DataLinkCALVOMEXGlobalVariable4Service", Type = typeof(IDataLinkCALVOMEXGlobalVariable4Service))]
    public class DataLinkCALVOMEXGlobalVariable4ServiceImpl : IDataLinkCALVOMEXGlobalVariable4Service
    {
        #region 作业

        /// <summary>
        /// 事件服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        #endregion
        #region 日志器

        /// <summary>
        /// 日志器对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #endregion
        #region 操作

        /// <summary>
        /// 获取全局变量列表
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>全局变量列表</returns>
        public JArray GetVariableList(string param)
        {
            log.Debug("获取全局变量列表...");
            JArray variableArray = null;
            //连接数据库模块获取全局变量列表
            log.Debug("调用数据库模块获取全局变量列表");
            JArray variableJArray = null;
            // param is the group DataId and goes out as the request input; only a JArray output is
            // kept, so an error or another output type leaves the list null.
            ServerClient.CreateRequest("/Global/GetVariableList", param)
                .Success((output) =>
                {
                    log.Debug("数据库模块成功获取全局变量列表");
                    variableJArray = output as JArray;
                })
                .Error((error) =>
                {
                    log.Error(error, "数据库模块未能成功获取全局变量列表");

                })
                .Request();
            //获取全局变量列表
            if (variableJArray != null && variableJArray.Count > 0)
            {
                variableArray = new JArray();
                foreach (JToken variableJToken in variableJArray)
                {
                    JToken variableJson = GetVariable(variableJToken);
                    if (variableJson != null)
                    {
                        variableArray.Add(variableJson);
                    }
                }
            }
            log.Debug("获取完成");
            // Null stands for both a failed query and a group without variables; callers can't
            // tell them apart.
            if (variableArray != null && variableArray.Count > 0)
            {
                return variableArray;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 获取全局变量
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>全局变量</returns>
        public JToken GetVariable(JToken param)
        {
            // Value<int> and Value<bool> throw when a key is null, so VariableId, AddrOffset,
            // BitOffset and OPC must be present in every row.
            log.Debug("获取全局变量...");
            JToken variableJson = new JObject();
            //获取字段
            string dataId = param.Value<string>("DataId");
            // An absent key reads as 0 or false, while an explicit JSON null, or a value that
            // can't be converted to int or bool, throws and ends the whole list.
            int id = param.Value<int>("VariableId");
            string name = param.Value<string>("Name");
            string groupName = param.Value<string>("GroupName");
            string dataType = param.Value<string>("DataType");
            string storageArea = param.Value<string>("StorageArea");
            int addrOffset = param.Value<int>("AddrOffset");
            int bitOffset = param.Value<int>("BitOffset");
            bool opc = param.Value<bool>("OPC");
            string defaultValue = param.Value<string>("DefaultValue");
            string description = param.Value<string>("Description");
            //调用JoinAddress拼接地址
            log.Debug("调用全局变量管理模块拼接地址");
            string address = null;
            // Only the four addressing fields go to JoinAddress, so the data ID, name and other
            // fields play no part in the address.
            JToken joinAddressJToken = new JObject();
            joinAddressJToken["DataType"] = dataType;
            joinAddressJToken["StorageArea"] = storageArea;
            joinAddressJToken["AddrOffset"] = addrOffset;
            joinAddressJToken["BitOffset"] = bitOffset;
            ServerClient.CreateRequest("/CALVOMEX/JoinAddress", joinAddressJToken)
                .Success((output) =>
                {
                    log.Debug("全局变量管理模块成功拼接地址");
                    // Only a string output is kept; on error or any other output, Address stays
                    // null and the variable is still returned with the rest of its fields.
                    address = output as string;

                })
                .Error((error) =>
                {
                    log.Error(error, "全局变量管理模块未能成功拼接地址");

                })
                .Request();
            //添加字段
            variableJson["DataId"] = dataId;
            // The host variable's id as stored; the manager returns the IDs it assigns keyed by
            // DataId.
            variableJson["VariableId"] = id;
            // Name is written out as VariableName, and StorageArea, AddrOffset and BitOffset are
            // not copied: they reach the manager only through Address.
            variableJson["VariableName"] = name;
            variableJson["GroupName"] = groupName;
            variableJson["DataType"] = dataType;
            variableJson["DefaultValue"] = defaultValue;
            variableJson["Address"] = address;
            variableJson["OPC"] = opc;
            variableJson["Description"] = description;
            log.Debug("获取完成");
            return variableJson;
        }

        #endregion
    }
}
