/*
 * Creates, clears and refills MODBUS storage areas by sending requests through the event server
 * client to the database module and to the memory and global-variable endpoints. AddArea creates
 * one area and, when UseStorageArea is on, also adds a memory group for it; AddAreaList calls
 * AddArea once for each function code. ClearArea removes the area's variable groups, their
 * variable relations and global variables, and then its memory group. AllocArea hands each of the
 * area's variables to the variable data-link service, and FlushArea runs ClearArea and then
 * AllocArea with the same parameters. Each request's result is read right after Request() returns,
 * so the methods rely on the callbacks having run by then.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// MODBUS存储区域数据链路服务的简单实现
    /// </summary>
    [AppService(Names = new string[] { "DataLinkModBusStorageAreaService" }, Types = new Type[] { typeof(IDataLinkModBusStorageAreaService) })]
    public class DataLinkModBusStorageAreaServiceImpl : IDataLinkModBusStorageAreaService
    {
        // One logger shared by all instances, since it is static.
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务的客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 当前会话
        /// </summary>
        [AppResource]
        public IAppSession session;

        /// <summary>
        /// 是否启用存储区域
        /// </summary>
        [AppResource("UseStorageArea")]
        public bool UseStorageArea;

        /// <summary>
        /// MODBUS功能码配置服务
        /// </summary>
        [AppResource("ModBusFunctionCodeConfigService")]
        public IModBusFunctionCodeConfigService FunctionCodeService;

        /// <summary>
        /// MODBUS变量视图数据服务
        /// </summary>
        [AppResource("ModBusVariableViewService")]
        public IModBusVariableViewService VariableViewService;

        /// <summary>
        /// MODBUS变量数据链路服务
        /// </summary>
        [AppResource("DataLinkModBusVariableService")]
        public IDataLinkModBusVariableService DataLinkVariableService;

        // Creates the area record, reads its identifier from the success callback, and uses that
        // identifier as DataId when it appends the memory group. When UseStorageArea is false,
        // only the database request is sent. The returned identifier comes from the first request
        // only.
        public string AddArea(JToken param)
        {
            log.Debug("添加MODBUS存储区域...");
            // Stays null unless the AddArea success callback sets it, and null is what the method
            // then returns.
            string areaId = null;
            string parentId = param.Value<string>("ParentId");//所属父对象标识符
            string name = param.Value<string>("Name");//存储区域名称
            string ioType = param.Value<string>("IOType");//IO类型，指"I区"、"O区"
            string mBlockId = param.Value<string>("MBlockId");//所属内存块的标识符
            string storageArea = param.Value<string>("StorageArea");//用于分配内存的区域名称，这些名称在各个通信协议中都可用看到
            ulong size = param.Value<ulong>("Size");//存储区域大小(单位：字节)
            string description = param.Value<string>("Description");//描述
            #region 调用数据库模块添加MODBUS存储区域
            log.Debug("调用数据库模块添加MODBUS存储区域");
            // Only ParentId, Name and IOType go to the database module; MBlockId, Size and
            // Description are used only for the memory group below.
            JToken addAreaJToken = new JObject
            {
                ["ParentId"] = parentId,
                ["Name"] = name,
                ["IOType"] = ioType
            };
            // StorageArea is sent only when storage areas are enabled, which matches the
            // memory-group step that is skipped otherwise.
            if (UseStorageArea)
            {
                addAreaJToken["StorageArea"] = storageArea;
            }
            ServerClient.CreateRequest("/ModBusStorageArea/AddArea", addAreaJToken)
                 .Success((object areaIdObject) =>
                 {
                     log.Debug("数据库模块成功添加MODBUS存储区域");
                     // The "as" cast yields null when the result is not a string, so areaId stays
                     // null in that case.
                     areaId = areaIdObject as string;
                 })
                 .Error((Exception ex) =>
                 {
                     throw new Exception("数据库模块未能成功添加MODBUS存储区域", ex);
                 })
                 .Request();
            #endregion
            #region 添加MODBUS存储区域的内存分组
            // This step must follow the database request because it needs areaId; the group ties
            // the memory block (ParentId) to the new area (DataId).
            if (UseStorageArea)
            {
                log.Debug("添加MODBUS存储区域的内存分组");
                JToken appendGroupJToken = new JObject
                {
                    ["ParentId"] = mBlockId,
                    ["DataId"] = areaId,
                    ["StorageArea"] = storageArea,
                    ["Category"] = "ModBus",
                    ["Size"] = size,
                    ["Description"] = description
                };
                ServerClient.CreateRequest("/TMMM/AppendGroup", appendGroupJToken)
                     .Success((object _) =>
                     {
                         log.Debug("添加MODBUS存储区域的内存分组");
                     })
                     .Error((Exception ex) =>
                     {
                         throw new Exception("无法添加MODBUS存储区域的内存分组", ex);
                     })
                     .Request();
            }
            #endregion
            log.Debug("添加完成");
            return areaId;
        }

        // Adds one area for each entry of the function code list, all under the same ParentId and
        // MBlockId. For example, three codes lead to three AddArea calls whose names are the
        // codes' Value fields, and each area gets the description "MODBUS设备存储区域 " followed by its
        // code. The identifiers that AddArea returns are not kept.
        public void AddAreaList(JToken param)
        {
            log.Debug("添加MODBUS存储区域列表...");
            string parentId = param.Value<string>("ParentId");//所属父对象标识符
            string mBlockId = param.Value<string>("MBlockId");//所属内存块的标识符
            #region 获取功能码列表
            log.Debug("获取功能码列表");
            // The areas are created in the order of the returned array.
            JArray functionCodeJArray = FunctionCodeService.GetCodeList();
            #endregion
            foreach (JToken functionCodeJToken in functionCodeJArray)
            {
                string code = functionCodeJToken.Value<string>("Value");
                string ioType = functionCodeJToken.Value<string>("IOType");
                string storageArea = functionCodeJToken.Value<string>("StorageArea");
                #region 添加MODBUS存储区域
                log.Debug("添加MODBUS存储区域");
                JToken addAreaJTOken = new JObject
                {
                    ["ParentId"] = parentId,
                    ["MBlockId"] = mBlockId,
                    ["Name"] = code,
                    ["IOType"] = ioType,
                    ["StorageArea"] = storageArea,
                    ["Size"] = 8ul,//(MODBUS是变长的，不同变量占据的内存区域也不同，只有MODBUS变量类型确定后才能确定MODBUS变量的内存区域大小)
                    ["Description"] = "MODBUS设备存储区域 " + code
                };
                // The storage area name, IO type and size of 8 bytes each flow into AddArea, where
                // StorageArea and Size matter only when UseStorageArea is true.
                AddArea(addAreaJTOken);
                #endregion
            }
            log.Debug("添加完成");
        }

        // Runs in a fixed order: for each variable group, for each variable in it, it deletes the
        // global variable and then the variable-group relation; after that it deletes the group
        // itself; at the end it clears the memory group. Failures throw, except a failed relation
        // deletion, which is only logged.
        public void ClearArea(JToken param)
        {
            #region 准备
            log.Debug("清理MODBUS存储区域");
            string modBusStorageAreaId = param.Value<string>("ModBusStorageAreaId");//MODBUS存储区域的标识符
            string storageArea = param.Value<string>("StorageArea");//用于分配内存的区域名称，这些名称在各个通信协议中都可用看到
            string modBusStorageAreaMBlockId = param.Value<string>("ModBusStorageAreaMBlockId");//MODBUS存储区域所属的内存块的标识符
            #endregion
            #region 清理MODBUS变量组和变量之间的关系
            #region 获取MODBUS变量分组列表
            log.Debug("获取MODBUS变量分组列表");
            JArray groupJArray = null;
            // The payload is the plain area identifier string, not a JSON object.
            ServerClient.CreateRequest("/ModBusVariableGroup/GetGroupList", modBusStorageAreaId)
                 .Success((object groupListObject) =>
                 {
                     log.Debug("成功获取MODBUS变量分组列表");
                     groupJArray = groupListObject as JArray;
                 })
                 .Error((Exception ex) =>
                 {
                     throw new Exception("无法获取MODBUS变量分组列表", ex);
                 })
                 .Request();
            #endregion
            #region 获取MODBUS变量分组与变量关系列表
            // A null or empty group list skips all group work and goes straight to clearing the
            // memory group.
            if (groupJArray != null && groupJArray.Count > 0)
            {
                foreach (JToken groupJToken in groupJArray)
                {
                    string modBusVariableGroupId = groupJToken.Value<string>("Id");
                    #region 获取MODBUS变量分组与变量的关系列表
                    log.Debug("获取MODBUS变量分组与变量的关系列表");
                    JArray relationJArray = null;
                    ServerClient.CreateRequest("/ModBusVariableGroupRelation/GetRelationList", modBusVariableGroupId)
                        .Success((object relationListObject) =>
                        {
                            log.Debug("成功获取MODBUS变量分组与变量的关系列表");
                            relationJArray = relationListObject as JArray;
                        })
                        .Error((Exception ex) =>
                        {
                            throw new Exception("无法获取MODBUS变量分组与变量的关系列表", ex);
                        })
                        .Request();
                    #endregion
                    #region 删除MODBUS变量和变量分组的关系
                    // An empty or missing relation list is logged as an error, but the group is
                    // still deleted below.
                    if (relationJArray != null && relationJArray.Count > 0)
                    {
                        foreach (JToken relationJToken in relationJArray)
                        {
                            string modBusVariableId = relationJToken.Value<string>("VariableId");
                            #region 删除全局变量
                            log.Debug("删除MODBUS变量的全局变量");
                            // The global variable is looked up by data id, using the MODBUS
                            // variable identifier, and is removed before the relation that links
                            // the variable to its group.
                            ServerClient.CreateRequest("/CALVOMEX/DeleteVariableByDataId", modBusVariableId)
                                .Success((object _) =>
                                {
                                    log.Debug("成功删除MODBUS变量的全局变量");
                                })
                                .Error((Exception ex) =>
                                {
                                    throw new Exception("无法删除MODBUS变量的全局变量", ex);
                                })
                                .Request();
                            #endregion
                            #region 删除MODBUS变量和变量分组的关系
                            log.Debug("调用数据库模块删除MODBUS变量和变量分组的关系");
                            ServerClient.CreateRequest("/ModBusVariableGroupRelation/DeleteRelationByVariableId", modBusVariableId)
                                .Success((object _) =>
                                {
                                    log.Debug("数据库模块成功删除MODBUS变量和变量分组的关系");
                                })
                                .Error((Exception ex) =>
                                {
                                    // Unlike the other error handlers, this one only logs, so the
                                    // loop goes on with the next variable.
                                    log.Debug("数据库模块未能成功删除MODBUS变量和变量分组的关系", ex);
                                })
                                .Request();
                            #endregion
                        }
                    }
                    else
                    {
                        log.Error("无法获取MODBUS变量分组与变量的关系列表");
                    }
                    #endregion
                    #region 删除MODBUS变量分组
                    log.Debug("调用数据库模块删除MODBUS变量分组");
                    // The group is deleted only after all of its relations have been handled.
                    ServerClient.CreateRequest("/ModBusVariableGroup/DeleteGroup", modBusVariableGroupId)
                        .Success((object _) =>
                        {
                            log.Debug("数据库模块成功删除MODBUS变量分组");
                        })
                        .Error((Exception ex) =>
                        {
                            throw new Exception("数据库模块未能成功删除MODBUS变量分组", ex);
                        })
                        .Request();
                    #endregion
                }
            }
            else
            {
                log.Warn("无法获取MODBUS变量分组列表");
            }
            #endregion
            #endregion
            #region 清空MODBUS存储区域的内存分组
            // The memory group is cleared by the area's memory block identifier, and only when
            // storage areas are enabled.
            if (UseStorageArea)
            {
                log.Debug("清空MODBUS存储区域的内存分组");
                ServerClient.CreateRequest("/TMMM/ClearGroup", modBusStorageAreaMBlockId)
                     .Success((object _) =>
                     {
                         log.Debug("成功清空MODBUS存储区域的内存分组");
                     })
                     .Error((Exception ex) =>
                     {
                         throw new Exception("无法清空MODBUS存储区域的内存分组", ex);
                     })
                     .Request();
            }
            #endregion
            log.Debug("清理完成");
        }

        // Gets the area's variables from the view service and passes them one by one to
        // AllocVariable, together with a shared request object. The group token returned by each
        // call is passed into the next one. With three variables the calls are AllocVariable(req,
        // null, v1) returning t1, then (req, t1, v2) returning t2, then (req, t2, v3).
        public void AllocArea(JToken param)
        {
            log.Debug("分配MODBUS存储区域...");
            string parentName = param.Value<string>("ParentName");//父对象名称
            string parentDescription = param.Value<string>("ParentDescription");//父对象描述
            string gGroupId = param.Value<string>("GGroupId");//全局变量组标识符
            string gGroupName = param.Value<string>("GGroupName");//全局变量组名称
            string modBusStorageAreaId = param.Value<string>("ModBusStorageAreaId");//MODBUS存储区域的标识符
            string modBusStorageAreaMBlockId = param.Value<string>("ModBusStorageAreaMBlockId");//MODBUS存储区域所属的内存块的标识符

            #region 获取MODBUS存储区域的MODBUS变量列表
            log.Debug("获取MODBUS存储区域的MODBUS变量列表");
            JArray modBusVariableJArray = VariableViewService.GetVariableListByAreaId(modBusStorageAreaId);
            #endregion
            if (modBusVariableJArray != null && modBusVariableJArray.Count > 0)
            {
                JToken groupJToken = null;
                // The same object is reused for every variable, so AllocVariable sees identical
                // parent, global-group and area values on each call.
                JToken getGroupJToken = new JObject
                {
                    ["ParentName"] = parentName,
                    ["ParentDescription"] = parentDescription,
                    ["GGroupId"] = gGroupId,
                    ["GGroupName"] = gGroupName,
                    ["ModBusStorageAreaId"] = modBusStorageAreaId
                };
                // The memory block identifier is included only when storage areas are enabled, in
                // the same way as AddArea and ClearArea.
                if (UseStorageArea)
                {
                    getGroupJToken["ModBusStorageAreaMBlockId"] = modBusStorageAreaMBlockId;
                }
                log.Debug("分配MODBUS变量列表");
                foreach (JToken modBusVariableJToken in modBusVariableJArray)
                {
                    // The first call receives a null group token; later calls receive whatever the
                    // previous call returned.
                    groupJToken = DataLinkVariableService.AllocVariable(getGroupJToken, groupJToken, modBusVariableJToken);
                }
            }
            else
            {
                // Nothing is allocated when the area has no variables or the list is null.
                log.Warn("无法获取需要刷新的MODBUS变量列表");
            }
            log.Debug("分配完成");
        }

        // Clearing first means allocation starts from an area whose groups, relations and memory
        // group have been removed. The single param must carry the keys that both methods read:
        // ModBusStorageAreaId, ModBusStorageAreaMBlockId, StorageArea, ParentName,
        // ParentDescription, GGroupId and GGroupName.
        public void FlushArea(JToken param)
        {
            log.Debug("刷新MODBUS存储区域...");
            ClearArea(param);
            AllocArea(param);
            log.Debug("刷新完成");
        }
    }
}
