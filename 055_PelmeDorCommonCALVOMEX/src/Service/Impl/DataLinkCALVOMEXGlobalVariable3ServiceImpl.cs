/*
 * Keeps global variables in step between two back ends. One is a database module reached through
 * /Global endpoints and keyed by a data ID; the other is a global variable module reached through
 * /Global2 endpoints and keyed by a variable ID and name. Each operation first gathers what it
 * needs through a database lookup and a /CALVOMEX/JoinAddress call, which turns data type, storage
 * area and offsets into an address string. It then changes the variable module and afterwards the
 * database. Results come back through Success callbacks that set local variables, which the code
 * reads right after Request() returns, and request failures are logged in the Error callbacks.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.CALVOMEX.Service.Impl
{
    [AppService(Name = "DataLinkCALVOMEXGlobalVariable3Service", Type = typeof(IDataLinkCALVOMEXGlobalVariable3Service))]
    public class DataLinkCALVOMEXGlobalVariable3ServiceImpl : IDataLinkCALVOMEXGlobalVariable3Service
    {
        [AppResource]
        public IEventServerClient ServerClient;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Adds the variable to the variable module first, then records it in the database with the
        /// ID the module returned, so the database row links the data ID to the module's variable
        /// ID. Only a missing GroupId or DataType stops the method; DataId and Name are passed on
        /// as read, even when null.
        /// </summary>
        public void AddVariable(JToken param)
        {
            log.Debug("添加全局变量...");

            // DataId is not checked here; it is only copied into the database record at the end.
            string dataId = param.Value<string>("DataId");

            string name = param.Value<string>("Name");
            string groupId = param.Value<string>("GroupId");
            if (string.IsNullOrEmpty(groupId))
            {
                log.Error("无法获取需要添加的全局变量的分组ID");
            }
            else
            {
                string groupName = param.Value<string>("GroupName");
                // A caller may send GroupName directly; when it is null or empty the name is taken
                // from the group record found by GroupId, and if that lookup fails the name stays
                // as it was and is sent on that way.
                if (string.IsNullOrEmpty(groupName))
                {
                    log.Debug("调用数据库模块获取全局分组");
                    JToken groupJToken = null;
                    ServerClient.CreateRequest("/Global/GetGroupByDataId", groupId)
                        .Success(groupObject => {
                            log.Debug("数据库模块成功获取全局分组");
                            groupJToken = groupObject as JToken;
                        })
                        .Error(ex => log.Error(ex, "数据库模块未能成功获取全局分组"))
                        .Request();
                    if (groupJToken != null)
                    {
                        groupName = groupJToken.Value<string>("Name");
                    }
                }
                // DataType feeds the address join and both add requests, so when it is null or
                // empty no add request is sent.
                string dataType = param.Value<string>("DataType");
                if (string.IsNullOrEmpty(dataType))
                {
                    log.Error("需要添加的全局变量的数据类型不能为空");
                }
                else
                {
                    string defaultValue = param.Value<string>("DefaultValue");
                    string storageArea = param.Value<string>("StorageArea");
                    int addrOffset = 0;
                    // AddrOffset and BitOffset default to 0: the cast to JValue yields null when
                    // the key is missing, so the read is skipped. For example, {"AddrOffset": 12}
                    // with no BitOffset gives addrOffset 12 and bitOffset 0.
                    JToken addrOffsetJToken = param["AddrOffset"] as JValue;
                    if (addrOffsetJToken != null)
                    {
                        addrOffset = addrOffsetJToken.Value<int>();
                    }
                    int bitOffset = 0;
                    JToken bitOffsetJToken = param["BitOffset"] as JValue;
                    if (bitOffsetJToken != null)
                    {
                        bitOffset = bitOffsetJToken.Value<int>();
                    }
                    // Value<bool> on a missing OPC key gives false, the default for bool.
                    bool opc = param.Value<bool>("OPC");
                    string category = param.Value<string>("Category");
                    string description = param.Value<string>("Description");

                    log.Debug("调用全局变量管理模块拼接地址");
                    // Address stays null unless the Success callback gets a string reply; the add
                    // request below goes ahead either way and carries that value.
                    string address = null;
                    JToken addressJToken = new JObject();
                    addressJToken["DataType"] = dataType;
                    addressJToken["StorageArea"] = storageArea;
                    addressJToken["AddrOffset"] = addrOffset;
                    addressJToken["BitOffset"] = bitOffset;
                    // The join needs the data type together with the location fields; the same
                    // four keys are sent in every method here that joins an address.
                    ServerClient.CreateRequest("/CALVOMEX/JoinAddress", addressJToken)
                        .Success(addressObject => {
                            log.Debug("全局变量管理模块成功拼接地址");
                            address = addressObject as string;
                        })
                        .Error(ex => log.Error(ex, "全局变量管理模块未能成功拼接地址"))
                        .Request();

                    log.Debug("调用全局变量管理模块添加全局变量");
                    // Starts at 0 and is replaced only when the module's Success callback runs,
                    // with its reply cast to int; this number is what the database stores as
                    // VariableId.
                    int variableId = 0;
                    JToken addVariableJToken = new JObject();
                    addVariableJToken["VariableName"] = name;
                    addVariableJToken["GroupName"] = groupName;
                    addVariableJToken["DataType"] = dataType;
                    addVariableJToken["Address"] = address;
                    addVariableJToken["DefaultValue"] = defaultValue;
                    addVariableJToken["OPC"] = opc;
                    addVariableJToken["Description"] = description;
                    // The module is given the joined address and the group name rather than the
                    // raw storage area and offsets.
                    ServerClient.CreateRequest("/Global2/AddVariable", addVariableJToken)
                        .Success(variableIdObject => {
                            log.Debug("全局变量管理模块成功添加全局变量");
                            variableId = (int)variableIdObject;
                        })
                        .Error(ex => log.Error(ex, "全局变量管理模块未能成功添加全局变量"))
                        .Request();

                    log.Debug("调用数据库模块添加全局变量");
                    // The database record stores the raw storage area, offsets, group ID and group
                    // name. These are the same fields the update methods read back from
                    // GetVariableByDataId to rebuild the address.
                    JToken addJToken = new JObject();
                    addJToken["DataId"] = dataId;
                    addJToken["VariableId"] = variableId;
                    addJToken["Name"] = name;
                    addJToken["GroupId"] = groupId;
                    addJToken["GroupName"] = groupName;
                    addJToken["DataType"] = dataType;
                    addJToken["DefaultValue"] = defaultValue;
                    addJToken["StorageArea"] = storageArea;
                    addJToken["AddrOffset"] = addrOffset;
                    addJToken["BitOffset"] = bitOffset;
                    addJToken["OPC"] = opc;
                    addJToken["Category"] = category;
                    addJToken["Description"] = description;
                    ServerClient.CreateRequest("/Global/AddVariable", addJToken)
                        .Success(_ => log.Debug("数据库模块成功添加全局变量"))
                        .Error(ex => log.Error(ex, "数据库模块未能成功添加全局变量"))
                        .Request();
                }
            }

            log.Debug("添加完成");
        }

        /// <summary>
        /// Changes the name, OPC flag, description and, optionally, the data type of the variable
        /// found by DataId. Group, default value, storage area and offsets come from the stored
        /// record, and the address is joined again so a new data type is reflected in it. The
        /// variable module is then updated by its ID and old name, and the database by data ID.
        /// </summary>
        public void UpdateVariable(JToken param)
        {
            log.Debug("修改全局变量...");

            string dataId = param.Value<string>("DataId");
            if (string.IsNullOrEmpty(dataId))
            {
                log.Error("无法获取需要修改的全局变量的数据ID");
            }
            else
            {
                string name = param.Value<string>("Name");
                // OPC is read as a string here and passed on as such to both modules.
                string opc = param.Value<string>("OPC");
                string description = param.Value<string>("Description");
                string dataType = null;
                // DataType is optional: a missing key or a non-value token gives null through the
                // JValue cast, and null or empty falls back to the stored type below. For example,
                // a request without DataType keeps the stored type in the joined address and in
                // both updates.
                JToken dataTypeJToken = param["DataType"] as JValue;
                if (dataTypeJToken != null)
                {
                    dataType = dataTypeJToken.Value<string>();
                }

                log.Debug("调用数据库模块获取需要修改的全局变量");
                JToken variableJToken = null;
                ServerClient.CreateRequest("/Global/GetVariableByDataId", dataId)
                    .Success(variableObject => {
                        log.Debug("数据库模块成功获取需要修改的全局变量");
                        variableJToken = variableObject as JToken;
                    })
                    .Error(ex => log.Error(ex, "数据库模块未能成功获取需要修改的全局变量"))
                    .Request();

                if (variableJToken == null)
                {
                    log.Error("无法获取需要修改的全局变量[DataId: {0}]", dataId);
                }
                else
                {
                    // VariableId and the old name identify the variable inside the variable
                    // module, which is why the update request sends OldVariableName alongside the
                    // new VariableName.
                    int id = variableJToken.Value<int>("VariableId");
                    string oldName = variableJToken.Value<string>("Name");
                    string groupName = variableJToken.Value<string>("GroupName");
                    if (string.IsNullOrEmpty(dataType))
                    {
                        dataType = variableJToken.Value<string>("DataType");
                    }
                    string defaultValue = variableJToken.Value<string>("DefaultValue");
                    string storageArea = variableJToken.Value<string>("StorageArea");
                    int addrOffset = variableJToken.Value<int>("AddrOffset");
                    int bitOffset = variableJToken.Value<int>("BitOffset");

                    log.Debug("调用全局变量管理模块拼接地址");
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
                    // A null address is a valid reply (no address); only a failed join would
                    // send null in place of the variable's address.
                    if (!joined)
                    {
                        log.Error("无法拼接全局变量的地址[DataId: {0}]", dataId);
                        return;
                    }

                    log.Debug("调用全局变量管理模块修改全局变量");
                    JToken updateJToken = new JObject();
                    updateJToken["VariableId"] = id;
                    updateJToken["OldVariableName"] = oldName;
                    updateJToken["VariableName"] = name;
                    updateJToken["GroupName"] = groupName;
                    updateJToken["DataType"] = dataType;
                    updateJToken["DefaultValue"] = defaultValue;
                    updateJToken["Address"] = address;
                    updateJToken["OPC"] = opc;
                    updateJToken["Description"] = description;
                    // The module update runs before the database update and is not checked, so the
                    // database request is sent even if this one fails.
                    ServerClient.CreateRequest("/Global2/UpdateVariable", updateJToken)
                        .Success(_ => log.Debug("全局变量管理模块成功修改全局变量"))
                        .Error(ex => log.Error(ex, "全局变量管理模块未能成功修改全局变量"))
                        .Request();

                    log.Debug("调用数据库模块修改全局变量");
                    // The database update carries only DataId, Name, DataType, OPC and
                    // Description; the joined address is not sent to it.
                    JToken updateJToken2 = new JObject();
                    updateJToken2["DataId"] = dataId;
                    updateJToken2["Name"] = name;
                    updateJToken2["DataType"] = dataType;
                    updateJToken2["OPC"] = opc;
                    updateJToken2["Description"] = description;
                    ServerClient.CreateRequest("/Global/UpdateVariable", updateJToken2)
                        .Success(_ => log.Debug("数据库模块成功修改全局变量"))
                        .Error(ex => log.Error(ex, "数据库模块未能成功修改全局变量"))
                        .Request();
                }
            }

            log.Debug("修改完成");
        }

        /// <summary>
        /// Same flow as UpdateVariable, with two differences: DataType is always taken from the
        /// request, with no fallback to the stored type, and the database is updated through
        /// /Global/UpdateVariableWithDataType. A null or empty DataType in the request is therefore
        /// sent as it is to the join and to both updates.
        /// </summary>
        public void UpdateVariableWithDataType(JToken param)
        {
            log.Debug("修改全局变量...");

            string dataId = param.Value<string>("DataId");
            if (string.IsNullOrEmpty(dataId))
            {
                log.Error("无法获取需要修改的全局变量的数据ID");
            }
            else
            {
                string name = param.Value<string>("Name");
                string opc = param.Value<string>("OPC");
                string description = param.Value<string>("Description");
                string dataType = param.Value<string>("DataType");

                log.Debug("调用数据库模块获取需要修改的全局变量");
                JToken variableJToken = null;
                // The stored record is still needed for the variable ID, old name, group, default
                // value, storage area and offsets, none of which this request changes.
                ServerClient.CreateRequest("/Global/GetVariableByDataId", dataId)
                    .Success(variableObject => {
                        log.Debug("数据库模块成功获取需要修改的全局变量");
                        variableJToken = variableObject as JToken;
                    })
                    .Error(ex => log.Error(ex, "数据库模块未能成功获取需要修改的全局变量"))
                    .Request();

                if (variableJToken == null)
                {
                    log.Error("无法获取需要修改的全局变量[DataId: {0}]", dataId);
                }
                else
                {
                    int id = variableJToken.Value<int>("VariableId");
                    string oldName = variableJToken.Value<string>("Name");
                    string groupName = variableJToken.Value<string>("GroupName");
                    string defaultValue = variableJToken.Value<string>("DefaultValue");
                    string storageArea = variableJToken.Value<string>("StorageArea");
                    int addrOffset = variableJToken.Value<int>("AddrOffset");
                    int bitOffset = variableJToken.Value<int>("BitOffset");

                    log.Debug("调用全局变量管理模块拼接地址");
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
                    // A null address is a valid reply (no address); only a failed join would
                    // send null in place of the variable's address.
                    if (!joined)
                    {
                        log.Error("无法拼接全局变量的地址[DataId: {0}]", dataId);
                        return;
                    }

                    log.Debug("调用全局变量管理模块修改全局变量");
                    JToken updateJToken = new JObject();
                    updateJToken["VariableId"] = id;
                    updateJToken["OldVariableName"] = oldName;
                    updateJToken["VariableName"] = name;
                    updateJToken["GroupName"] = groupName;
                    updateJToken["DataType"] = dataType;
                    updateJToken["DefaultValue"] = defaultValue;
                    updateJToken["Address"] = address;
                    updateJToken["OPC"] = opc;
                    updateJToken["Description"] = description;
                    ServerClient.CreateRequest("/Global2/UpdateVariable", updateJToken)
                        .Success(_ => log.Debug("全局变量管理模块成功修改全局变量"))
                        .Error(ex => log.Error(ex, "全局变量管理模块未能成功修改全局变量"))
                        .Request();

                    log.Debug("调用数据库模块修改全局变量");
                    JToken updateJToken2 = new JObject();
                    updateJToken2["DataId"] = dataId;
                    updateJToken2["Name"] = name;
                    updateJToken2["DataType"] = dataType;
                    updateJToken2["OPC"] = opc;
                    updateJToken2["Description"] = description;
                    ServerClient.CreateRequest("/Global/UpdateVariableWithDataType", updateJToken2)
                        .Success(_ => log.Debug("数据库模块成功修改全局变量"))
                        .Error(ex => log.Error(ex, "数据库模块未能成功修改全局变量"))
                        .Request();
                }
            }

            log.Debug("修改完成");
        }

        /// <summary>
        /// Deletes the variable from the variable module by its ID and name, both read from the
        /// database record, then deletes the database record by data ID. The lookup comes first
        /// because the variable module needs the ID and name that only the record supplies here.
        /// </summary>
        public void DeleteVariableByDataId(string param)
        {
            log.Debug("删除全局变量");

            if (string.IsNullOrEmpty(param))
            {
                log.Error("无法获取需要删除的全局变量的数据ID");
            }
            else
            {
                log.Debug("调用数据库模块获取需要删除的全局变量");
                JToken variableJToken = null;
                ServerClient.CreateRequest("/Global/GetVariableByDataId", param)
                    .Success(variableObject => {
                        log.Debug("数据库模块成功获取需要删除的全局变量");
                        variableJToken = variableObject as JToken;
                    })
                    .Error(ex => log.Error(ex, "数据库模块未能成功获取需要删除的全局变量"))
                    .Request();

                if (variableJToken == null)
                {
                    log.Error("无法获取需要删除的全局变量[DataId: {0}]", param);
                }
                else
                {
                    // Value<int> gives 0 if the record has no VariableId.
                    int id = variableJToken.Value<int>("VariableId");
                    string name = variableJToken.Value<string>("Name");

                    log.Debug("调用全局变量模块删除全局变量");
                    JToken deleteJToken = new JObject();
                    deleteJToken["VariableId"] = id;
                    deleteJToken["VariableName"] = name;
                    ServerClient.CreateRequest("/Global2/DeleteVariable", deleteJToken)
                        .Success(_ => log.Debug("全局变量模块成功删除全局变量"))
                        .Error(ex => log.Error(ex, "全局变量模块未能成功删除全局变量"))
                        .Request();

                    log.Debug("调用数据库模块删除全局变量");
                    // No flag tracks the module delete, so this request is sent whether that
                    // delete succeeded or not.
                    ServerClient.CreateRequest("/Global/DeleteVariableByDataId", param)
                        .Success(_ => log.Debug("数据库模块成功删除全局变量"))
                        .Error(ex => log.Error(ex, "数据库模块未能成功删除全局变量"))
                        .Request();
                }
            }

            log.Debug("删除完成");
        }
    }
}
