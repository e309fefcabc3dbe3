/*
 * Creates and deletes PLC variable groups, keeping a database row and a memory-management group
 * for each. CreateGroup adds the database group first, then appends a memory group whose DataId is
 * the new group id, and returns the group JSON with both ids filled in; it throws if either step
 * fails. DeleteGroupList finds the groups for a parent and storage area and deletes each through
 * DeleteGroup. DeleteGroup removes the group's relations via RelationService before deleting the
 * group row itself. Bus errors during deletion are only logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using System;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Type = typeof(ITransportMitsubishiPLCVariableGroupService), Name = "TransportMitsubishiPLCVariableGroupService")]
    public class TransportMitsubishiPLCVariableGroupServiceImpl : ITransportMitsubishiPLCVariableGroupService
    {
        // 日志
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("TransportMitsubishiPLCVariableGroupRelationService")]
        public ITransportMitsubishiPLCVariableGroupRelationService RelationService;

        /// <summary>
        /// 创建三菱PLC变量分组
        /// </summary>
        public JToken CreateGroup(JToken param)
        {
            log.Debug("创建新的三菱PLC变量分组...");

            // 参数
            string parentId = param.Value<string>("ParentId");
            string storageArea = param.Value<string>("StorageArea");
            // AddrOffset is stored as the group's offset and is also copied into EndAddress on
            // return.
            int addrOffset = param.Value<int>("AddrOffset");
            string parentMBlockId = param.Value<string>("ParentMBlockId");

            // 调用数据库模块服务创建PLC变量分组
            JToken group = new JObject();
            group["ParentId"] = parentId;
            group["StorageArea"] = storageArea;
            group["AddrOffset"] = addrOffset;
            group["OrderNumber"] = 0;
            group["Description"] = "Mitsubishi";
            log.Debug("调用数据库模块添加PLC变量分组");
            string groupId = null;
            // The request gets a deep copy, so sending it leaves group unchanged and group can
            // later be extended with the ids for the return value.
            JToken param0 = group.DeepClone();
            this.ServerClient.CreateRequest("/PLC/AddGroup", param0)
                .Success((groupIdObject) =>
                {
                    log.Debug("数据库模块成功添加PLC变量分组");
                    // Stays null when the database add fails; no memory group is created then.
                    groupId = groupIdObject as string;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功添加PLC变量分组");
                })
                .Request();
            // Throwing here stops before memory management is touched, so a memory group is never
            // appended without a database group id.
            if (groupId == null)
            {
                throw new InvalidOperationException("数据库模块未能成功添加PLC变量分组");
            }

            // 调用内存管理模块服务创建PLC变量分组的内存分组
            log.Debug("调用内存管理模块添加PLC变量分组的内存分组");
            string mBlockId = null;
            JToken param1 = new JObject();
            // The memory group is appended under the caller's ParentMBlockId and tied to the
            // database group through DataId.
            param1["ParentId"] = parentMBlockId;
            param1["DataId"] = groupId;
            param1["StorageArea"] = "M3";
            param1["Category"] = "PLC";
            // Size and MinSize are both fixed at 8 for every new group.
            param1["Size"] = 8;
            param1["MinSize"] = 8;
            this.ServerClient.CreateRequest("/TMMM/AppendGroup", param1)
                .Success((mBlockIdObject) =>
                {
                    log.Debug("内存管理模块成功添加PLC变量分组的内存分组");
                    mBlockId = mBlockIdObject as string;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "内存管理模块未能成功添加PLC变量分组的内存分组");
                })
                .Request();
            // When this throws, the database group added above is left in place; nothing in this
            // method removes it.
            if (mBlockId == null)
            {
                throw new InvalidOperationException("内存管理模块未能成功添加PLC变量分组的内存分组");
            }

            // 返回
            group["Id"] = groupId;
            group["MBlockId"] = mBlockId;
            // A new group holds no variables, so its end address equals its offset. For example,
            // AddrOffset 16 gives EndAddress 16 and VarCount 0.
            group["EndAddress"] = addrOffset;
            group["VarCount"] = 0;
            log.Debug("创建完成");
            return group;
        }

        /// <summary>
        /// 删除三菱PLC变量分组列表
        /// </summary>
        public void DeleteGroupList(JToken param)
        {
            log.Debug("删除三菱PLC变量分组列表...");

            // 参数
            string parentId = param.Value<string>("ParentId");
            string storageArea = param.Value<string>("StorageArea");

            // 调用数据库模块服务获取通讯变量分组列表
            log.Debug("调用数据库模块获取需要删除的PLC变量分组列表");
            JArray groupJArray = null;
            JToken param1 = new JObject();
            param1["ParentId"] = parentId;
            param1["StorageArea"] = storageArea;
            this.ServerClient.CreateRequest("/PLC/GetGroupListByArea", param1)
                .Success((groupListObject) =>
                {
                    log.Debug("数据库模块成功获取需要删除的PLC变量分组列表");
                    // A failed request or a non-array result leaves groupJArray null, and then
                    // nothing is deleted.
                    groupJArray = groupListObject as JArray;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的PLC变量分组列表");
                })
                .Request();

            // 删除列表
            if (groupJArray != null && groupJArray.Count > 0)
            {
                foreach (JToken groupJToken in groupJArray)
                {
                    this.DeleteGroup(groupJToken);
                }
            }

            log.Debug("删除完成");
        }

        /// <summary>
        /// 删除三菱PLC变量分组
        /// </summary>
        public void DeleteGroup(JToken param)
        {
            log.Debug("删除三菱PLC变量分组...");

            // 参数
            string groupId = param.Value<string>("Id");

            // 调用通讯变量分组关系服务删除下属分组关系列表
            RelationService.DeleteRelationList(groupId);

            //调用数据库服务删除通讯变量分组
            log.Debug("调用数据库模块删除PLC变量分组");
            this.ServerClient.CreateRequest("/PLC/DeleteGroup", groupId)
                .Success((_) =>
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
