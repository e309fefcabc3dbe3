/*
 * Adds and deletes Mitsubishi PLC variable groups by chaining requests over the event server
 * client, to database endpoints (/PLC/...) and memory-management endpoints (/TMMM/...).
 * AddGroupList passes each group entry to AddGroup with its own deep copy of the shared
 * parameters. AddGroup looks up the storage area record and then that area's memory group. It then
 * creates the database group, appends a memory group under the area's one, and finally hands the
 * group's variables to the variable service along with the new ids. Each request writes its reply
 * into a local variable, and a later check throws when a needed id is missing, so a failure stops
 * the chain at that step. DeleteGroupList fetches groups with a filter string and, for each group,
 * removes the relation rows before the group row.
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
    /// Registered as an app service under the name and interface in the attribute. Both public
    /// fields carry AppResource attributes and must be set before any method runs, since every
    /// method dereferences ServerClient.
    /// </summary>
    [AppService(
        Name = "DataLinkMitsubishiPLCVariableGroupService",
        Type = typeof(IDataLinkMitsubishiPLCVariableGroupService)
    )]
    public class DataLinkMitsubishiPLCVariableGroupServiceImpl
        : IDataLinkMitsubishiPLCVariableGroupService
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Receives each group's variable list at the end of AddGroup, together with a context
        /// built from the ids created there.
        /// </summary>
        [AppResource("DataLinkMitsubishiPLCVariableService")]
        public IDataLinkMitsubishiPLCVariableService VariableService;

        /// <summary>
        /// Each group gets a DeepClone of addGroupListParam, so AddGroup always starts from an
        /// unchanged copy; only ParentId, GGroupId and GGroupName are read from it. An exception
        /// from any AddGroup ends the loop, and the groups before it stay added.
        /// </summary>
        public void AddGroupList(JToken addGroupListParam, JArray groupJArray)
        {
            log.Debug("添加三菱PLC变量分组列表...");

            foreach (JToken groupJToken in groupJArray)
            {
                AddGroup(addGroupListParam.DeepClone(), groupJToken);
            }

            log.Debug("添加完成");
        }

        public void AddGroup(JToken addGroupParam, JToken groupJToken)
        {
            log.Debug("添加三菱PLC变量分组...");

            // The caller-level values come from addGroupParam, while StorageArea, PLCAddrOffset
            // and VariableList come from the group entry itself.
            string parentId = addGroupParam.Value<string>("ParentId");
            string ggroupId = addGroupParam.Value<string>("GGroupId");
            string ggroupName = addGroupParam.Value<string>("GGroupName");

            string storageArea = groupJToken.Value<string>("StorageArea");
            int plcAddrOffset = groupJToken.Value<int>("PLCAddrOffset");
            JArray variableJArray = groupJToken["VariableList"] as JArray;

            log.Debug("调用数据库模块获取PLC存储区域");

            // Step 1: find the storage area record by parent id and area name; its Id keys the
            // memory-group lookup that follows.
            JToken areaJToken = null;
            JToken areaParam = new JObject();
            areaParam["ParentId"] = parentId;
            areaParam["Name"] = storageArea;

            ServerClient.CreateRequest("/PLC/GetStorageAreaByName", areaParam)
                .Success((object areaObject) =>
                {
                    log.Debug("数据库模块成功获取PLC存储区域");

                    areaJToken = areaObject as JToken;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取PLC存储区域");
                })
                .Request();

            // The Error callback only logs, so this null check is what turns a failed reply, or
            // one that is not a JToken, into an exception before anything is created.
            if (areaJToken == null)
            {
                throw new NullReferenceException("无法获取三菱PLC存储区域：" + storageArea);
            }

            string areaId = areaJToken.Value<string>("Id");

            log.Debug("调用内存管理模块获取PLC存储区域的内存分组");

            // Step 2: the area's memory group is found by the area id under the fixed keys "M3"
            // and "PLC". Its Id becomes the parent of the new group's memory group in step 4.
            JToken areaMBlockJToken = null;
            JToken areaMBlockParam = new JObject();
            areaMBlockParam["DataId"] = areaId;
            areaMBlockParam["StorageArea"] = "M3";
            areaMBlockParam["Category"] = "PLC";

            ServerClient.CreateRequest("/TMMM/GetGroupByKey", areaMBlockParam)
                .Success((object areaMBlockObject) =>
                {
                    log.Debug("内存管理模块成功获取PLC存储区域的内存分组");

                    areaMBlockJToken = areaMBlockObject as JToken;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "内存管理模块未能成功获取PLC存储区域的内存分组");
                })
                .Request();

            if (areaMBlockJToken == null)
            {
                throw new NullReferenceException("无法获取PLC存储区域的内存分组：" + areaId);
            }

            string areaBlockId = areaMBlockJToken.Value<string>("Id");

            log.Debug("调用数据库模块添加PLC变量分组");

            // Step 3: create the group row with the area name and the group's PLC offset;
            // OrderNumber is always 0 here. The reply must be a non-empty string id.
            string groupId = null;
            JToken groupParam = new JObject();
            groupParam["ParentId"] = parentId;
            groupParam["StorageArea"] = storageArea;
            groupParam["AddrOffset"] = plcAddrOffset;
            groupParam["OrderNumber"] = 0;

            ServerClient.CreateRequest("/PLC/AddGroup", groupParam)
                .Success((object groupIdObject) =>
                {
                    log.Debug("数据库模块成功添加PLC变量分组");

                    groupId = groupIdObject as string;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功添加PLC变量分组");
                })
                .Request();

            // A null reply, a reply that is not a string, and an empty string all end here.
            if (groupId == null || groupId.Length < 1)
            {
                throw new NullReferenceException("无法添加PLC变量分组");
            }

            log.Debug("调用内存管理模块添加PLC变量分组的内存分组");

            // Step 4: append a memory group under the area's memory group, linked back to the
            // database group through DataId, with Size and MinSize both 8.
            string groupMBlockId = null;
            JToken groupMBlockParam = new JObject();
            groupMBlockParam["ParentId"] = areaBlockId;
            groupMBlockParam["DataId"] = groupId;
            groupMBlockParam["StorageArea"] = "M3";
            groupMBlockParam["Category"] = "PLC";
            groupMBlockParam["Size"] = 8;
            groupMBlockParam["MinSize"] = 8;

            ServerClient.CreateRequest("/TMMM/AppendGroup", groupMBlockParam)
                .Success((object groupMBlockIdObject) =>
                {
                    log.Debug("内存管理模块成功添加PLC变量分组的内存分组");

                    groupMBlockId = groupMBlockIdObject as string;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "内存管理模块未能成功添加PLC变量分组的内存分组");
                })
                .Request();

            if (groupMBlockId == null || groupMBlockId.Length < 1)
            {
                throw new NullReferenceException("无法添加PLC变量分组的内存分组：" + groupId);
            }

            // Variables are added only when the entry carries a non-empty VariableList array; a
            // missing or non-array value is skipped. The context passes on the PLC-side ids, the
            // group's PLC offset and the new memory group id, all of which AddVariable needs.
            if (variableJArray != null && variableJArray.Count > 0)
            {
                JToken addVariableListParam = new JObject();
                addVariableListParam["ParentId"] = parentId;
                addVariableListParam["StorageArea"] = storageArea;
                addVariableListParam["GroupId"] = groupId;
                addVariableListParam["AddrOffset"] = plcAddrOffset;
                addVariableListParam["GGroupId"] = ggroupId;
                addVariableListParam["GGroupName"] = ggroupName;
                addVariableListParam["MBlockId"] = groupMBlockId;

                VariableService.AddVariableList(addVariableListParam, variableJArray);
            }

            log.Debug("添加完成");
        }

        /// <summary>
        /// param goes unchanged as the request body. A failed request, or an empty or non-array
        /// reply, deletes nothing, and the method still returns normally.
        /// </summary>
        public void DeleteGroupList(string param)
        {
            log.Debug("删除三菱PLC变量分组列表...");

            log.Debug("调用数据库模块获取需要删除的PLC变量分组列表");

            JArray groupJArray = null;

            ServerClient.CreateRequest("/PLC/GetGroupList", param)
                .Success((object groupListObject) =>
                {
                    log.Debug("数据库模块成功获取需要删除的PLC变量分组列表");

                    groupJArray = groupListObject as JArray;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的PLC变量分组列表");
                })
                .Request();

            if (groupJArray != null && groupJArray.Count > 0)
            {
                foreach (JToken groupJToken in groupJArray)
                {
                    DeleteGroup(groupJToken);
                }
            }

            log.Debug("删除完成");
        }

        /// <summary>
        /// Only the Id of the group token is used, and it is sent as a bare string. Relation rows
        /// are removed before the group row. Neither reply is checked, so a failed first request
        /// still lets the second one run, and no failed reply makes this method throw.
        /// </summary>
        public void DeleteGroup(JToken param)
        {
            log.Debug("删除三菱PLC变量分组...");

            string groupId = param.Value<string>("Id");

            log.Debug("调用数据库模块删除PLC变量分组关系列表");

            ServerClient.CreateRequest("/PLC/VariableGroup/DeleteRelationListByGroupId", groupId)
                .Success((object _) =>
                {
                    log.Debug("数据库模块成功删除PLC变量分组关系列表");
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功删除PLC变量分组关系列表");
                })
                .Request();

            log.Debug("调用数据库模块删除PLC变量分组");

            ServerClient.CreateRequest("/PLC/DeleteGroup", groupId)
                .Success((object _) =>
                {
                    log.Debug("数据库模块成功删除PLC变量分组");
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功删除PLC变量分组");
                })
                .Request();

            log.Debug("删除完成");
        }

    }
}
