/*
 * Creates and deletes Siemens PLC variable groups. A new group is stored in the database module
 * and then given an 8-unit memory block in the memory manager under a parent block. The returned
 * token includes Id, MBlockId, EndAddress and VarCount, which the presentation service reads to
 * decide whether later variables fit. Deleting a group first removes its variable relations
 * through the relation service, then the group record. Deleting by area loads the area's groups
 * and deletes them one by one.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name="TransportSiemensPLCVariableGroupService", Type=typeof(ITransportSiemensPLCVariableGroupService))]
    public class TransportSiemensPLCVariableGroupServiceImpl: ITransportSiemensPLCVariableGroupService
    {
        static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("TransportSiemensPLCVariableGroupRelationService")]
        public ITransportSiemensPLCVariableGroupRelationService RelationService;

        /// <summary>
        /// Expects ParentId, StorageArea, AddrOffset and ParentMBlockId. Throws
        /// InvalidOperationException if either the database or the memory request yields no id,
        /// including when the request errors, since the error callbacks only log.
        /// </summary>
        public JToken CreateGroup(JToken param)
        {
            log.Debug("创建新的西门子PLC变量分组...");
            string parentId = param.Value<string>("ParentId");
            string storageArea = param.Value<string>("StorageArea");
            int addrOffset = param.Value<int>("AddrOffset");
            string parentMBlockId = param.Value<string>("ParentMBlockId");

            // Built first as the database request body and later extended into the return value.
            JToken resultJToken = new JObject();
            resultJToken["ParentId"] = parentId;
            resultJToken["StorageArea"] = storageArea;
            resultJToken["AddrOffset"] = addrOffset;
            resultJToken["OrderNumber"] = 0;
            resultJToken["Description"] = "Siemens";

            log.Debug("调用数据库模块添加PLC变量分组");
            string groupId = null;
            // A clone is sent, so the request body and the token later extended with Id and
            // MBlockId are separate objects.
            JToken addGroupParam = resultJToken.DeepClone();
            ServerClient.CreateRequest("/PLC/AddGroup", addGroupParam)
                .Success(groupIdObject =>
                {
                    log.Debug("数据库模块成功添加PLC变量分组");
                    groupId = groupIdObject as string;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功添加PLC变量分组");
                })
                .Request();
            if (groupId == null)
            {
                throw new InvalidOperationException("数据库模块未能成功添加PLC变量分组");
            }

            log.Debug("调用内存管理模块添加PLC变量分组的内存分组");
            string mBlockId = null;
            JToken mBlockParam = new JObject();
            mBlockParam["ParentId"] = parentMBlockId;
            // The memory group is tied to the database group through DataId.
            mBlockParam["DataId"] = groupId;
            mBlockParam["StorageArea"] = "M3";
            mBlockParam["Category"] = "PLC";
            // Each new group reserves a fixed memory block of 8, with a minimum size of 8.
            mBlockParam["Size"] = 8;
            mBlockParam["MinSize"] = 8;
            ServerClient.CreateRequest("/TMMM/AppendGroup", mBlockParam)
                .Success(mBlockIdObject =>
                {
                    log.Debug("内存管理模块成功添加PLC变量分组的内存分组");
                    mBlockId = mBlockIdObject as string;
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功添加PLC变量分组的内存分组");
                })
                .Request();
            if (mBlockId == null)
            {
                throw new InvalidOperationException("内存管理模块未能成功添加PLC变量分组的内存分组");
            }

            // A new group starts empty: EndAddress equals its start offset and VarCount is 0. With
            // AddrOffset 20, for example, the presentation service lets variables at offsets up to
            // 22 join it.
            resultJToken["Id"] = groupId;
            resultJToken["MBlockId"] = mBlockId;
            resultJToken["EndAddress"] = addrOffset;
            resultJToken["VarCount"] = 0;

            log.Debug("创建完成");
            return resultJToken;
        }

        /// <summary>
        /// A failed lookup or an empty list deletes nothing and does not throw.
        /// </summary>
        public void DeleteGroupList(JToken param)
        {
            //param = { ParentId, StorageArea }

            log.Debug("删除西门子PLC变量分组列表...");
            string parentId = param.Value<string>("ParentId");
            string storageArea = param.Value<string>("StorageArea");

            log.Debug("调用数据库模块获取需要删除的PLC变量分组列表");
            JArray groupJArray = null;
            JToken getGroupListParam = new JObject();
            getGroupListParam["ParentId"] = parentId;
            getGroupListParam["StorageArea"] = storageArea;
            ServerClient.CreateRequest("/PLC/GetGroupListByArea", getGroupListParam)
                .Success(groupListObject =>
                {
                    log.Debug("数据库模块成功获取需要删除的PLC变量分组列表");
                    groupJArray = groupListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的PLC变量分组列表");
                })
                .Request();
            if (groupJArray != null && groupJArray.Count > 0)
            {
                for (int i = 0; i < groupJArray.Count; i++)
                {
                    JToken groupJToken = groupJArray[i];
                    DeleteGroup(groupJToken);
                }
            }
            log.Debug("删除完成");
        }


        /// <summary>
        /// Only the group's Id is read from the token.
        /// </summary>
        public void DeleteGroup(JToken param)
        {
            //param = 要删除的PLC变量分组JToken

            log.Debug("删除西门子PLC变量分组...");
            string groupId = param.Value<string>("Id");

            // Relations are removed before the group itself, so their global variables are deleted
            // while the group id still finds them.
            RelationService.DeleteRelationList(groupId);

            log.Debug("调用数据库模块删除PLC变量分组");
            ServerClient.CreateRequest("/PLC/DeleteGroup", groupId)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功删除PLC变量分组");
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功删除PLC变量分组");
                })
                .Request();
            log.Debug("删除完成");
        }
    }
}
