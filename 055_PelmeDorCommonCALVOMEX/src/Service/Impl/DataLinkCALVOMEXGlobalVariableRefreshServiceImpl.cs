/*
 * Renames a global variable or changes its description, while every other property comes from the
 * stored database record. It reads the record by data ID and joins the address again from the
 * stored data type, storage area and offsets. It then pushes the full variable to the global
 * variable module and sends only the name and description to the database's refresh endpoint. A
 * failed lookup or address join stops the method before either module is changed.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.CALVOMEX.Service.Impl
{
    [AppService(Name = "DataLinkCALVOMEXGlobalVariableRefreshService", Type = typeof(IDataLinkCALVOMEXGlobalVariableRefreshService))]
    public class DataLinkCALVOMEXGlobalVariableRefreshServiceImpl : IDataLinkCALVOMEXGlobalVariableRefreshService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        public void UpdateVariable(JToken param)
        {
            log.Debug("修改全局变量...");

            string dataId = param.Value<string>("DataId");
            if (string.IsNullOrEmpty(dataId))
            {
                log.Error("无法获取需要修改名称的全局变量的数据ID");
            }
            else
            {
                // Only Name and Description come from the caller; a missing key gives null, which
                // is sent on to both updates as it is.
                string name = param.Value<string>("Name");
                string description = param.Value<string>("Description");

                log.Debug("调用数据库模块获取需要修改名称的全局变量");
                JToken variableJToken = null;
                ServerClient.CreateRequest("/Global/GetVariableByDataId", dataId)
                    .Success(variableObject => {
                        log.Debug("数据库模块成功获取需要修改名称的全局变量");
                        variableJToken = variableObject as JToken;
                    })
                    .Error(ex => log.Error(ex, "数据库模块未能成功获取需要修改名称的全局变量"))
                    .Request();

                // A null record, from a failed request or a reply that is not a JToken, ends this
                // branch with an error log and no further requests.
                if (variableJToken == null)
                {
                    log.Error("无法获取需要修改名称的全局变量[DataId: {0}]", dataId);
                }
                else
                {
                    int id = variableJToken.Value<int>("VariableId");
                    string oldName = variableJToken.Value<string>("Name");
                    string groupName = variableJToken.Value<string>("GroupName");
                    string dataType = variableJToken.Value<string>("DataType");
                    string defaultValue = variableJToken.Value<string>("DefaultValue");
                    string storageArea = variableJToken.Value<string>("StorageArea");
                    int addrOffset = variableJToken.Value<int>("AddrOffset");
                    int bitOffset = variableJToken.Value<int>("BitOffset");
                    // OPC is read from the stored record as a bool, so this call keeps the current
                    // OPC setting.
                    bool opc = variableJToken.Value<bool>("OPC");

                    log.Debug("调用全局变量管理模块拼接地址");
                    // Null is also a valid reply (no address, e.g. storage area None); only a
                    // failed join request leaves neither module updated.
                    string address = null;
                    bool joined = false;
                    JToken addressJToken = new JObject();
                    addressJToken["DataType"] = dataType;
                    addressJToken["StorageArea"] = storageArea;
                    addressJToken["AddrOffset"] = addrOffset;
                    addressJToken["BitOffset"] = bitOffset;
                    ServerClient.CreateRequest("/CALVOMEX/JoinAddress", addressJToken)
                        .Success(addressObject => {
                            log.Debug("全局变量管理模块成功拼接地址");
                            address = addressObject as string;
                            joined = true;
                        })
                        .Error(ex => log.Error(ex, "全局变量管理模块未能成功拼接地址"))
                        .Request();
                    if (!joined)
                    {
                        log.Error("无法拼接全局变量地址[DataId: {0}]", dataId);
                        return;
                    }

                    log.Debug("调用全局变量管理模块修改全局变量");
                    JToken updateJToken = new JObject();
                    // The module is given the stored VariableId and old name to find the variable,
                    // with the new name and the stored values for everything else, so its other
                    // settings are sent back unchanged.
                    updateJToken["VariableId"] = id;
                    updateJToken["OldVariableName"] = oldName;
                    updateJToken["VariableName"] = name;
                    updateJToken["GroupName"] = groupName;
                    updateJToken["DataType"] = dataType;
                    updateJToken["DefaultValue"] = defaultValue;
                    updateJToken["Address"] = address;
                    updateJToken["OPC"] = opc;
                    updateJToken["Description"] = description;
                    // No flag checks this request; the database update below is sent whether it
                    // succeeds or not.
                    ServerClient.CreateRequest("/Global2/UpdateVariable", updateJToken)
                        .Success(_ => log.Debug("全局变量管理模块成功修改全局变量"))
                        .Error(ex => log.Error(ex, "全局变量管理模块未能成功修改全局变量"))
                        .Request();

                    log.Debug("调用数据库模块修改全局变量");
                    // The refresh endpoint receives just DataId, Name and Description, the two
                    // fields this method lets the caller change plus the key.
                    JToken updateJToken2 = new JObject();
                    updateJToken2["DataId"] = dataId;
                    updateJToken2["Name"] = name;
                    updateJToken2["Description"] = description;
                    ServerClient.CreateRequest("/Global/Refresh/UpdateVariable", updateJToken2)
                        .Success(_ => log.Debug("数据库模块成功修改全局变量"))
                        .Error(ex => log.Error(ex, "数据库模块未能成功修改全局变量"))
                        .Request();
                }
            }

            log.Debug("修改完成");
        }
    }
}
