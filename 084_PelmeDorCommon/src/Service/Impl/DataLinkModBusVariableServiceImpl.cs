/*
 * Manages Modbus variable records by sending a chain of requests through ServerClient to
 * path-named endpoints. Each request has a Success callback that stores its result in a local and
 * an Error callback that throws a wrapping exception. AddVariable, UpdateVariable and
 * DeleteVariable keep a variable record and its storage-area relation in step, while ClearVariable
 * removes only the global variable keyed to a variable id. AllocVariable places a variable in a
 * variable group by index range, may reserve memory through the /TMMM endpoints, creates the
 * global variable and writes its name back; FlushVariableList and FlushVariable later rename those
 * globals after the parent. AnalyseAddVariable checks planned global names against another global
 * table, and UseStorageArea is the one setting that changes what every method sends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// The attribute offers this class under the name DataLinkModBusVariableService and the
    /// interface IDataLinkModBusVariableService.
    /// </summary>
    [AppService(Names = new[] { "DataLinkModBusVariableService" }, Types = new[] { typeof(IDataLinkModBusVariableService) })]
    public class DataLinkModBusVariableServiceImpl : IDataLinkModBusVariableService
    {
        // Client used by every method. Each chain builds a request with CreateRequest, attaches
        // Success and Error handlers, and sends it with Request().
        [AppResource]
        public IEventServerClient ServerClient;

        // Static NLog logger shared by all instances; most messages are debug traces of each step.
        private static Logger log = LogManager.GetCurrentClassLogger();

        // Switches storage-area handling. When true, StorageArea is written on add and update,
        // AllocVariable requires a StorageArea and allocates memory groups and variables, and the
        // global variable gets that area. When false, the global variable is added with area
        // "None".
        [AppResource("UseStorageArea")]
        public bool UseStorageArea;

        // param supplies ParentId and an optional ModBusStorageAreaId, and variableJToken supplies
        // the field values. Returns the id the add request passed back, or null if the Success
        // callback did not receive a string.
        public string AddVariable(JToken param, JToken variableJToken)
        {
            log.Debug("添加MODBUS变量...");
            // Starts null and is set only by the Success callback of the add request; the relation
            // request below sends whatever it holds at that point.
            var variableId = (string)null;
            var parentId = param.Value<string>("ParentId");
            var modbusStorageAreaId = param.Value<string>("ModBusStorageAreaId");
            var name = variableJToken.Value<string>("Name");
            var globalVariableName = variableJToken.Value<string>("GlobalVariableName");
            var dataType = variableJToken.Value<string>("DataType");
            var ioType = variableJToken.Value<string>("IOType");
            var opc = variableJToken.Value<bool>("OPC");
            var modbusStorageArea = variableJToken.Value<string>("ModBusStorageArea");
            var storageArea = variableJToken.Value<string>("StorageArea");
            var addrOffset = variableJToken.Value<int>("AddrOffset");
            var orderNumber = variableJToken.Value<int>("OrderNumber");
            var description = variableJToken.Value<string>("Description");
            log.Debug("调用数据库模块添加MODBUS变量");
            JToken param1 = new JObject();
            param1["ParentId"] = parentId;
            param1["Name"] = name;
            param1["GlobalVariableName"] = globalVariableName;
            param1["DataType"] = dataType;
            param1["IOType"] = ioType;
            param1["OPC"] = opc;
            param1["ModBusStorageArea"] = modbusStorageArea;
            // Without the storage-area mode, StorageArea is left out of the record entirely rather
            // than sent as null.
            if (this.UseStorageArea)
                param1["StorageArea"] = storageArea;
            param1["AddrOffset"] = addrOffset;
            param1["OrderNumber"] = orderNumber;
            param1["Description"] = description;
            this.ServerClient.CreateRequest("/ModBusVariable/AddVariable", param1).Success(variableIdObject =>
            {
                log.Debug("数据库模块成功添加MODBUS变量");
                variableId = variableIdObject as string;
            }).Error(ex => { throw new Exception("数据库模块未能成功添加MODBUS变量", ex); }).Request();
            // An area id given by the caller is used as is. Only a null or empty id triggers a
            // lookup of the area by ParentId and the ModBusStorageArea name.
            if (modbusStorageAreaId == null || modbusStorageAreaId.Length < 1)
            {
                log.Debug("获取MODBUS存储区域");
                JToken param2 = new JObject();
                param2["ParentId"] = parentId;
                param2["Name"] = modbusStorageArea;
                this.ServerClient.CreateRequest("/ModBusStorageArea/GetAreaByName", param2)
                    .Success(areaObject =>
                    {
                        log.Debug("成功获取MODBUS存储区域");
                        var jtoken = areaObject as JToken;
                        modbusStorageAreaId = jtoken.Value<string>("Id");
                    }).Error(ex => { throw new Exception("无法获取MODBUS存储区域", ex); }).Request();
            }

            log.Debug("添加MODBUS存储区域和变量的关系");
            // Links the new variable to the area found above; this comes after the add so that
            // VariableId is known.
            JToken param3 = new JObject();
            param3["AreaId"] = modbusStorageAreaId;
            param3["VariableId"] = variableId;
            this.ServerClient.CreateRequest("/ModBusStorageAreaRelation/AddRelation", param3).Success(_ =>
                {
                    log.Debug("成功添加MODBUS存储区域和变量的关系");
                })
                .Error(ex => { throw new Exception("无法添加MODBUS存储区域和变量的关系", ex); }).Request();
            log.Debug("添加完成");
            return variableId;
        }

        // Values are keyed by the variable's Id and written over the stored record instead of
        // building a new one, so fields not set here, such as ParentId and OrderNumber, keep their
        // stored values.
        public void UpdateVariable(JToken param)
        {
            log.Debug("修改MODBUS变量...");
            var variableId = param.Value<string>("Id");
            var name = param.Value<string>("Name");
            var globalVariableName = param.Value<string>("GlobalVariableName");
            var dataType = param.Value<string>("DataType");
            var ioType = param.Value<string>("IOType");
            var opc = param.Value<bool>("OPC");
            var modbusStorageArea = param.Value<string>("ModBusStorageArea");
            var storageArea = param.Value<string>("StorageArea");
            var addrOffset = param.Value<int>("AddrOffset");
            var description = param.Value<string>("Description");
            log.Debug("调用数据库模块获取需要修改的MODBUS变量");
            JToken variableJToken = null;
            this.ServerClient.CreateRequest("/ModBusVariable/GetVariable", variableId).Success(variableObject =>
            {
                log.Debug("数据库模块成功获取需要修改的MODBUS变量");
                variableJToken = variableObject as JToken;
            }).Error(ex =>
            {
                throw new Exception("数据库模块未能成功获取需要修改的MODBUS变量", ex);
            }).Request();
            // ParentId comes from the stored record, not from param, and is used below to find the
            // area by name.
            var parentId = variableJToken.Value<string>("ParentId");
            log.Debug("调用数据库模块修改MODBUS变量");
            variableJToken["Name"] = name;
            variableJToken["GlobalVariableName"] = globalVariableName;
            variableJToken["DataType"] = dataType;
            variableJToken["IOType"] = ioType;
            variableJToken["OPC"] = opc;
            variableJToken["ModBusStorageArea"] = modbusStorageArea;
            if (this.UseStorageArea)
                variableJToken["StorageArea"] = storageArea;
            variableJToken["AddrOffset"] = addrOffset;
            variableJToken["Description"] = description;
            this.ServerClient.CreateRequest("/ModBusVariable/UpdateVariable", variableJToken).Success(_ =>
            {
                log.Debug("数据库模块成功修改MODBUS变量");
            }).Error(ex => { throw new Exception("数据库模块未能成功修改MODBUS变量", ex); }).Request();
            // The area is looked up by name even when the area did not change, and the relation is
            // rebuilt from that result.
            log.Debug("获取MODBUS存储区域");
            string areaId = null;
            JToken param1 = new JObject();
            param1["ParentId"] = parentId;
            param1["Name"] = modbusStorageArea;
            this.ServerClient.CreateRequest("/ModBusStorageArea/GetAreaByName", param1).Success(areaObject =>
                {
                    log.Debug("成功获取MODBUS存储区域");
                    var jtoken = areaObject as JToken;
                    areaId = jtoken.Value<string>("Id");
                })
                .Error(ex => { throw new Exception("无法获取MODBUS存储区域", ex); }).Request();
            log.Debug("添加MODBUS存储区域和变量的关系");
            JToken param2 = new JObject();
            // param2 takes the looked-up area id before the old relations are deleted; the delete
            // itself needs only the variable id.
            param2["AreaId"] = areaId;
            param2["VariableId"] = variableId;
            // Any existing relation of this variable is removed before the new one is added.
            this.ServerClient.CreateRequest("/ModBusStorageAreaRelation/DeleteRelationByVariableId", variableId).Success(
                    _ =>
                    {
                        log.Debug("成功删除MODBUS存储区域和变量的关系");
                    })
                .Error(ex => { throw new Exception("无法删除MODBUS存储区域和变量的关系", ex); }).Request();
            this.ServerClient.CreateRequest("/ModBusStorageAreaRelation/AddRelation", param2).Success(_ =>
                {
                    log.Debug("成功添加MODBUS存储区域和变量的关系");
                })
                .Error(ex => { throw new Exception("无法添加MODBUS存储区域和变量的关系", ex); }).Request();
            log.Debug("修改完成");
        }

        // param is the variable id. The relation is removed before the record, so a failure in the
        // second request leaves a variable with no relation rather than a relation to a deleted
        // variable.
        public void DeleteVariable(string param)
        {
            log.Debug("删除MODBUS变量...");
            log.Debug("删除MODBUS存储区域和变量的关系");
            this.ServerClient.CreateRequest("/ModBusStorageAreaRelation/DeleteRelationByVariableId", param).Success(
                    _ =>
                    {
                        log.Debug("成功删除MODBUS存储区域和变量的关系");
                    })
                .Error(ex => { throw new Exception("无法删除MODBUS存储区域和变量的关系", ex); }).Request();
            log.Debug("调用数据库模块删除MODBUS变量");
            this.ServerClient.CreateRequest("/ModBusVariable/DeleteVariable", param).Success(_ =>
            {
                log.Debug("数据库模块成功删除MODBUS变量");
            }).Error(ex => { throw new Exception("数据库模块未能成功删除MODBUS变量", ex); }).Request();
            log.Debug("删除完成");
        }

        // param is the variable's id, used as the data id. Only the global variable made by
        // AllocVariable is removed; the Modbus record and its relations stay.
        public void ClearVariable(string param)
        {
            log.Debug("清理MODBUS变量...");
            log.Debug("删除MODBUS变量的全局变量");
            this.ServerClient.CreateRequest("/CALVOMEX/DeleteVariableByDataId", param).Success(_ =>
                {
                    log.Debug("成功删除MODBUS变量的全局变量");
                })
                .Error(ex => { throw new Exception("无法删除MODBUS变量的全局变量", ex); }).Request();
            log.Debug("清理完成");
        }

        // param carries parent names, the global group and the storage-area ids. groupJToken is
        // the group to try first, or null to always open a new one. Returns the group token used,
        // with EndOffset moved to this variable's end, so the result can be passed as groupJToken
        // for the next variable.
        public JToken AllocVariable(JToken param, JToken groupJToken, JToken variableJToken)
        {
            log.Debug("分配MODBUS变量...");
            var parentName = param.Value<string>("ParentName");
            var parentDescription = param.Value<string>("ParentDescription");
            var modbusGGroupId = param.Value<string>("GGroupId");
            var modbusGGroupName = param.Value<string>("GGroupName");
            var modbusStorageAreaId = param.Value<string>("ModBusStorageAreaId");
            var modbusStorageAreaMBlockId = param.Value<string>("ModBusStorageAreaMBlockId");
            var storageArea = variableJToken.Value<string>("StorageArea");
            // In storage-area mode, a variable with no StorageArea cannot be given memory, so the
            // call stops before any request is sent.
            if (this.UseStorageArea)
            {
                if (string.IsNullOrEmpty(storageArea))
                {
                    log.Error("分配MODBUS变量失败：变量的存储区域不能为空");
                    throw new Exception("无法获取MODBUS变量的存储区域StorageArea");   
                }
            }
            var variableId = variableJToken.Value<string>("Id");
            var name = variableJToken.Value<string>("Name");
            var dataType = variableJToken.Value<string>("DataType");
            var variableAddrOffset = variableJToken.Value<ulong>("AddrOffset");
            var opc = variableJToken.Value<bool>("OPC");
            var description = variableJToken.Value<string>("Description");
            // For example, parent "Pump1" and variable "Speed" give the global name "Pump1_Speed".
            var gVariableName = parentName + "_" + name;
            // An empty description, or one ending in "Variable" such as "Old Variable", becomes
            // parentDescription plus " Variable", e.g. "Pump1 Variable"; any other text is kept.
            if (description == null || description.Length < 1)
            {
                description = parentDescription + " Variable";
            }
            else if (description.EndsWith("Variable"))
            {
                description = parentDescription + " Variable";
            }

            // Non-BOOL offsets are multiplied by 2 * 8 = 16 to get the start index, so AddrOffset
            // 10 gives 160. BOOL keeps the raw offset with size 1, so offset 10 spans 10 to 11.
            var variableStartIndex = variableAddrOffset * 2UL * 8UL;
            var variableEndIndex = (ulong) 0;
            var groupStartIndex = (ulong) 0;
            var groupEndIndex = (ulong) 0;
            // The default 8 is replaced by the Size returned for the type name below; for BOOL it
            // is set to 1 with no request.
            var dataTypeSize = 8UL;
            if (dataType == "BOOL")
            {
                dataTypeSize = 1UL;
                variableStartIndex = variableAddrOffset;
                variableEndIndex = variableStartIndex + dataTypeSize;
            }
            else
            {
                log.Debug("获取MODBUS变量的数据类型");
                this.ServerClient.CreateRequest("/TRSM/GetDataTypeByName", dataType).Success(
                        dataTypeObject =>
                        {
                            log.Debug("成功获取MODBUS变量的数据类型");
                            var jtoken = dataTypeObject as JToken;
                            dataTypeSize = jtoken.Value<ulong>("Size");
                        })
                    .Error(ex => { throw new Exception("无法获取MODBUS变量的数据类型", ex); }).Request();
                // For example, start 160 with a returned Size of 32 gives end 192.
                variableEndIndex = variableStartIndex + dataTypeSize;
            }
            var modbusVariableGroupJToken = groupJToken;
            var needAddGroup = false;
            if (modbusVariableGroupJToken == null)
            {
                needAddGroup = true;
            }
            else
            {
                // The group's start is derived the same way as the variable's, while EndOffset is
                // read as an already scaled end index, matching what this method writes into it.
                var modbusVariableGroupAddrOffset = modbusVariableGroupJToken.Value<ulong>("AddrOffset");
                groupEndIndex = modbusVariableGroupJToken.Value<ulong>("EndOffset");
                groupStartIndex = modbusVariableGroupAddrOffset * 2UL * 8UL;
                if (dataType == "BOOL")
                {
                    groupStartIndex = modbusVariableGroupAddrOffset;
                }

                // A variable starting past the group's end opens a new group, e.g. group end 160
                // and variable start 176.
                if (variableStartIndex > groupEndIndex)
                {
                    needAddGroup = true;
                }
                else
                {
                    // Otherwise a new group opens only when the span from group start to variable
                    // end exceeds 120 * 8 * 2 = 1920. Group start 0 with variable end 192 gives
                    // 192, so the variable joins; a variable end of 2000 would open a new group.
                    var minSize = 120;
                    if (variableEndIndex > groupStartIndex)
                    {
                        var d = variableEndIndex - groupStartIndex;
                        ulong maxSize = (ulong) (minSize * 8 * 2); 
                        if (d > maxSize)
                        {
                            needAddGroup = true;
                        }
                    }
                }
            }
            string groupId = null;
            string groupMBlockId = null;
            if (needAddGroup)
            {
                // A new group stores the variable's raw AddrOffset but its scaled end index as
                // EndOffset. The id returned by AddGroup is written back so the returned token
                // carries it.
                modbusVariableGroupJToken = new JObject();
                modbusVariableGroupJToken["ParentId"] = modbusStorageAreaId;
                modbusVariableGroupJToken["AddrOffset"] = variableAddrOffset;
                modbusVariableGroupJToken["EndOffset"] = variableEndIndex;
                log.Debug("调用数据库模块添加MODBUS变量分组");
                this.ServerClient.CreateRequest("/ModBusVariableGroup/AddGroup", modbusVariableGroupJToken).Success(
                        groupIdObject =>
                        {
                            log.Debug("数据库模块成功添加MODBUS变量分组");
                            groupId = groupIdObject as string;
                        })
                    .Error(ex =>
                    {
                        throw new Exception("数据库模块未能成功添加MODBUS变量分组", ex);
                    }).Request();
                modbusVariableGroupJToken["Id"] = groupId;
                // The memory group is created under the area's memory block id with size and
                // minimum size 8. Since the group starts at this variable, its range is reset to
                // the variable's range, so the relative start below is 0.
                if (this.UseStorageArea)
                {
                    log.Debug("添加MODBUS变量分组的内存分组");
                    JToken mBlockGroupJToken = new JObject();
                    mBlockGroupJToken["ParentId"] = modbusStorageAreaMBlockId;
                    mBlockGroupJToken["DataId"] = groupId;
                    mBlockGroupJToken["StorageArea"] = storageArea;
                    mBlockGroupJToken["Category"] = "ModBus";
                    mBlockGroupJToken["Size"] = 8UL;
                    mBlockGroupJToken["MinSize"] = 8UL;
                    mBlockGroupJToken["Description"] = "MODBUS变量分组";
                    this.ServerClient.CreateRequest("/TMMM/AppendGroup", mBlockGroupJToken).Success(mBlockIdObject =>
                        {
                            log.Debug("成功添加MODBUS变量分组的内存分组");
                            groupMBlockId = mBlockIdObject as string;
                        })
                        .Error(ex =>
                        {
                            throw new Exception("无法添加MODBUS变量分组的内存分组", ex);
                        }).Request();
                    modbusVariableGroupJToken["MBlockId"] = groupMBlockId;
                    groupStartIndex = variableStartIndex;
                    groupEndIndex = variableEndIndex;
                }
            }
            else
            {
                // A reused group gives its Id, and in storage-area mode its MBlockId and range,
                // because the memory variable is placed relative to the group's start.
                groupId = modbusVariableGroupJToken.Value<string>("Id");
                if (this.UseStorageArea)
                {
                    groupMBlockId = modbusVariableGroupJToken.Value<string>("MBlockId");
                    ulong modbusVariableGroupAddrOffset = modbusVariableGroupJToken.Value<ulong>("AddrOffset");
                    groupEndIndex = modbusVariableGroupJToken.Value<ulong>("EndOffset");
                    groupStartIndex = modbusVariableGroupAddrOffset * 2UL * 8UL;
                    if (dataType == "BOOL")
                    {
                        groupStartIndex = modbusVariableGroupAddrOffset;
                    }
                }
            }

            log.Debug("调用数据模块添加MODBUS变量分组和变量的关系");
            // Links variable and group before the global variable is created.
            JToken param2 = new JObject();
            param2["groupId"] = groupId;
            param2["variableId"] = variableId;
            this.ServerClient.CreateRequest("/ModBusVariableGroupRelation/AddRelation", param2).Success(_ =>
                {
                    log.Debug("数据模块成功添加MODBUS变量分组和变量的关系");
                })
                .Error(ex =>
                {
                    throw new Exception("数据模块未能成功添加MODBUS变量分组和变量的关系", ex);
                }).Request();
             // When the storage area is off, the global variable is added in storage area None, with
             // AddrOffset and BitOffset left at 0.
             ulong addrOffset = 0UL;
            ulong bitOffset = 0UL;
            if (this.UseStorageArea)
            {
                log.Debug("添加MODBUS变量的内存变量");
                // Offset of the variable inside its memory group; group start 64 and variable
                // start 96 give 32, and a new group gives 0.
                ulong relativeStartIndex = variableStartIndex - groupStartIndex;
                string mVariableId = null;
                JToken param1 = new JObject();
                param1["ParentId"] = groupMBlockId;
                param1["DataId"] = variableId;
                param1["StorageArea"] = storageArea;
                param1["Category"] = "ModBus";
                param1["StartIndex"] = relativeStartIndex;
                param1["Size"] = dataTypeSize;
                param1["Description"] = "MODBUS变量";
                this.ServerClient.CreateRequest("/TMMM/InsertVariable", param1).Success(mVariableIdObject =>
                        {
                            log.Debug("成功添加MODBUS变量的内存变量");
                            mVariableId = mVariableIdObject as string;
                        })
                    .Error(ex => { throw new Exception("无法添加MODBUS变量的内存变量", ex); }).Request();
                log.Debug("获取MODBUS变量的内存变量的绝对地址");
                // Three steps derive the global address: insert the memory variable, ask for its
                // absolute address, then turn that address into the AddrOffset and BitOffset used
                // below.
                ulong address = 0UL;
                this.ServerClient.CreateRequest("/TMMM/Variable/GetAbsoluteAddress", mVariableId).Success(
                        addressObject =>
                        {
                            log.Debug("成功获取通道的内存变量的绝对地址");
                            address = Convert.ToUInt64(addressObject);
                        })
                    .Error(ex => { throw new Exception("无法获取通道的内存变量的绝对地址", ex); })
                    .Request();
                log.Debug("获取MODBUS变量的全局变量的地址");
                this.ServerClient.CreateRequest("/CALVOMEX/GenerateAddress", address).Success(
                        gVariableAddressObject =>
                        {
                            log.Debug("成功获取通道全局变量的地址");
                            var jtoken = gVariableAddressObject as JToken;
                            addrOffset = jtoken.Value<ulong>("AddrOffset");
                            bitOffset = jtoken.Value<ulong>("BitOffset");
                        })
                    .Error(ex => { throw new Exception("无法获取通道全局变量的地址", ex); }).Request();
            }

            log.Debug("添加MODBUS变量的全局变量");
            // The global variable goes into the group named in param under the parent-based name.
            // It is keyed to the variable by DataId, which is how ClearVariable and FlushVariable
            // find it.
            JToken param3 = new JObject();
            param3["GroupId"] = modbusGGroupId;
            param3["GroupName"] = modbusGGroupName;
            param3["DataId"] = variableId;
            param3["Category"] = "ModBus";
            param3["Name"] = gVariableName;
            param3["DataType"] = dataType;
            param3["StorageArea"] = this.UseStorageArea ? storageArea : "None";
            param3["AddrOffset"] = addrOffset;
            param3["BitOffset"] = bitOffset;
            param3["OPC"] = opc;
            param3["Description"] = description;
            this.ServerClient.CreateRequest("/CALVOMEX/AddVariable", param3).Success(_ =>
            {
                log.Debug("成功添加MODBUS变量的全局变量");
            }).Error(ex => { throw new Exception("无法添加MODBUS变量的全局变量", ex); }).Request();
            // Only the returned token changes here; no request in this method stores this
            // EndOffset.
            modbusVariableGroupJToken["EndOffset"] = variableEndIndex;
            log.Debug("调用数据库模块修改MODBUS变量");
            // The Modbus record is updated last with the global name and description, so it
            // matches the name the global variable was created under.
            variableJToken["GlobalVariableName"] = gVariableName;
            variableJToken["Description"] = description;
            this.ServerClient.CreateRequest("/ModBusVariable/UpdateVariable", variableJToken).Success(_ =>
            {
                log.Debug("数据库模块成功修改MODBUS变量");
            }).Error(ex => { throw new Exception("数据库模块未能成功修改MODBUS变量", ex); }).Request();
            log.Debug("分配完成");
            return modbusVariableGroupJToken;
        }

        // Reads the variables under ParentId and passes each one, with the same param, to
        // FlushVariable, which needs ParentName and ParentDescription from it. A null or empty
        // list only logs a warning.
        public void FlushVariableList(JToken param)
        {
            log.Debug("刷新MODBUS变量列表...");
            var parentId = param.Value<string>("ParentId");
            log.Debug("调用数据库模块获取MODBUS变量列表");
            JArray variableJArray = null;
            this.ServerClient.CreateRequest("/ModBusVariable/GetVariableList", parentId).Success(variableListObject =>
                {
                    log.Debug("数据库模块成功获取MODBUS变量列表");
                    variableJArray = variableListObject as JArray;
                })
                .Error(ex => { throw new Exception("数据库模块未能成功获取MODBUS变量列表", ex); }).Request();
            if (variableJArray != null && variableJArray.Count > 0)
            {
                log.Debug("刷新MODBUS变量列表");
                IEnumerator<JToken> enumerator = variableJArray.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    JToken current = enumerator.Current;
                    log.Debug("刷新MODBUS变量");
                    this.FlushVariable(param, current);
                }
            }
            else
                log.Warn("无法获取MODBUS变量列表");

            log.Debug("刷新完成");
        }

        // Recomputes the global name and description from the current parent values and writes
        // them to both the global variable and the Modbus record.
        public void FlushVariable(JToken param, JToken variableJToken)
        {
            log.Debug("刷新MODBUS变量...");
            var parentName = param.Value<string>("ParentName");
            var parentDescription = param.Value<string>("ParentDescription");
            var variableId = variableJToken.Value<string>("Id");
            var name = variableJToken.Value<string>("Name");
            var description = variableJToken.Value<string>("Description");
            var gVariableName = parentName + "_" + name;
            // As in AllocVariable, only an empty description or one ending in "Variable" is replaced
            // by the parent description plus " Variable"; one the user wrote is kept.
            if (description == null || description.Length < 1 || description.EndsWith("Variable"))
                description = parentDescription + " Variable";
            log.Debug("获取MODBUS变量的全局变量");
            JToken gVariableJToken = null;
            this.ServerClient.CreateRequest("/CALVOMEX/GetVariableByDataId", variableId).Success(
                gVariableObject =>
                {
                    log.Debug("成功获取MODBUS变量的全局变量");
                    gVariableJToken = gVariableObject as JToken;
                }).Error(ex => { throw new Exception("无法获取MODBUS变量的全局变量", ex); }).Request();
            log.Debug("修改MODBUS变量的全局变量");
            // The global variable is only updated if one exists for this data id. The global name and the
            // Modbus record's name are rewritten together so that they stay matched.
            if (gVariableJToken != null)
            {
                gVariableJToken["Name"] = gVariableName;
                gVariableJToken["Description"] = description;
                this.ServerClient.CreateRequest("/CALVOMEX/UpdateVariable", gVariableJToken).Success(_ =>
                {
                    log.Debug("成功修改MODBUS变量的全局变量");
                }).Error(ex => { throw new Exception("无法修改MODBUS变量的全局变量", ex); }).Request();
            }
            else
                log.Warn("无法获取MODBUS变量的全局变量");
            log.Debug("调用数据库模块修改MODBUS变量");
            // The Modbus record is updated even when no global variable was found.
            variableJToken["GlobalVariableName"] = gVariableName;
            variableJToken["Description"] = description;
            this.ServerClient.CreateRequest("/ModBusVariable/UpdateVariable", variableJToken).Success(_ =>
            {
                log.Debug("数据库模块成功修改MODBUS变量");
            }).Error(ex => { throw new Exception("数据库未能成功模块修改MODBUS变量"); }).Request();
            log.Debug("刷新完成");
        }

        // Returns null when the parent's group name is empty or yields an empty prefix. Otherwise
        // it returns an object with HasVariable and SameVariableList; when VariableList is missing
        // or empty, the list is empty and HasVariable is false.
        public JToken AnalyseAddVariable(JToken param)
        {
            // param中应包含变量列表以及父项Id
            var hasVariable = false;
            
            var parentId = param.Value<string>("ParentId");
            var gGroupName = "";
            JToken analyseResult = null;
            // 1. 根据父项Id，查询父项的全局变量分组名称
            log.Debug("获取父项的全局变量分组");
            this.ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", parentId).Success(
                gGroupObject =>
                {
                    log.Debug("成功获取父项的全局变量分组");
                    var jtoken = gGroupObject as JToken;
                    gGroupName = jtoken.Value<string>("Name");
                }).Error(ex => { throw new Exception("无法获取父项的全局变量分组", ex); }).Request();

            // The prefix is the text before the first '_', so group "Line1_MB" gives "Line1". A
            // name with no '_' is used whole, and one starting with '_' gives an empty prefix and
            // a null result.
            if (!string.IsNullOrEmpty(gGroupName))
            {
                string groupPrefix = "";
                if (gGroupName.Contains('_'))
                {
                    groupPrefix = gGroupName.Substring(0, gGroupName.IndexOf('_'));
                }
                else
                {
                    groupPrefix = gGroupName;
                }

                if (!string.IsNullOrEmpty(groupPrefix))
                {
                    var sameVariableJArray = new JArray();
                    var variableList = param.Value<JArray>("VariableList");
                    if (variableList != null && variableList.Count>0)
                    {
                        log.Debug("判断MULTIPROG内部全局表中是否有与新增的Modbus变量同名的变量");
                        
                        foreach (var ite in variableList)
                        {
                            // For example, prefix "Line1" and variable "Speed" look up
                            // "Line1_Speed".
                            var variableName = ite.Value<string>("Name");
                            // 拼接的
                            var globalVariableName = groupPrefix + "_" + variableName;
                            log.Debug("根据变量名称获取MULTIPROG内部全局表中的变量");
                            this.ServerClient.CreateRequest("/Global2/GetVariableByName", globalVariableName).Success(
                                    variableObject =>
                                    {
                                        log.Debug("成功获取MULTIPROG内部全局表中的变量");
                                        var variableJToken = variableObject as JToken;
                                        if (variableJToken != null)
                                        {
                                            var multiGvlName = variableJToken.Value<string>("GroupName");
                                            // A match inside the parent's own group is not
                                            // counted; only one in another group is reported, with
                                            // its original and composed names.
                                            if (multiGvlName != gGroupName)
                                            {
                                                log.Debug("MULTIPROG内部全局表中已存在与新增的Modbus变量同名的变量");
                                                hasVariable = true;
                                                JToken sameVariableJToken = new JObject();
                                                sameVariableJToken["OriginalName"] = variableName;
                                                sameVariableJToken["SameName"] = globalVariableName;
                                                sameVariableJArray.Add(sameVariableJToken);                                                
                                            }
                                        }
                                    })
                                .Error(ex => { throw new Exception("无法获取MULTIPROG内部全局表中的变量", ex); })
                                .Request();
                        }
                    }

                    analyseResult = new JObject();
                    analyseResult["HasVariable"] = hasVariable;
                    analyseResult["SameVariableList"] = sameVariableJArray;
                }
            }

            return analyseResult;
        }
    }
}
