/*
 * Routes adding and deleting channel groups to one of three specialised services, chosen per group
 * by its ModuleType and Category. DI510 groups go to the DI510 service, groups with Category "HP"
 * go to the HP510 service, and everything else goes to the default service. The list methods fan
 * out over a JSON array: additions share one parent description built from the list parameter,
 * while deletions first fetch the groups to remove from the database module over the event bus and
 * then route each row separately.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "DataLinkChannelGroupService", Type = typeof(IDataLinkChannelGroupService))]
    public class DataLinkChannelGroupServiceImpl : IDataLinkChannelGroupService
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 默认通道分组服务
        /// </summary>
        [AppResource("DataLinkDefaultChannelGroupService")]
        public IDataLinkDefaultChannelGroupService DefaultGroupService;

        /// <summary>
        /// HP510 通道分组服务
        /// </summary>
        [AppResource("DataLinkHP510ChannelGroupService")]
        public IDataLinkHP510ChannelGroupService HP510GroupService;

        /// <summary>
        /// DI510 通道分组服务
        /// </summary>
        [AppResource("DataLinkDI510ChannelGroupService")]
        public IDataLinkDI510ChannelGroupService DI510GroupService;

        /// <summary>
        /// Returns whatever id the chosen service returns, which may be null when that service
        /// fails to create the group.
        /// </summary>
        public string AddGroup(JToken addGroupParam, JToken groupJToken)
        {
            log.Debug("添加通道分组...");

            string groupId = null;

            string moduleType = groupJToken.Value<string>("ModuleType");
            string category = groupJToken.Value<string>("Category");
            // ModuleType is tested before Category, so a DI510 group whose Category is "HP" still
            // goes to the DI510 service.
            if (moduleType == ChannelGroupModuleTypeEnum.DI510)
            {
                groupId = DI510GroupService.AddGroup(addGroupParam, groupJToken);
            }
            else if (category == "HP")
            {
                groupId = HP510GroupService.AddGroup(addGroupParam, groupJToken);
            }
            else
            {
                groupId = DefaultGroupService.AddGroup(addGroupParam, groupJToken);
            };

            log.Debug("添加完成");

            return groupId;
        }

        /// <summary>
        /// The ids returned by AddGroup are discarded, so a caller cannot tell which groups in the
        /// list were created.
        /// </summary>
        public void AddGroupList(JToken addGroupListParam, JArray groupJArray)
        {
            log.Debug("添加通道分组列表...");

            // A null or empty array returns before the parent fields are read, so
            // addGroupListParam may be null in that case.
            if (groupJArray == null || groupJArray.Count < 1)
            {
                log.Debug("添加完成");
                return;
            }

            string parentId = addGroupListParam.Value<string>("ParentId");
            string parentName = addGroupListParam.Value<string>("ParentName");
            string parentDescription = addGroupListParam.Value<string>("ParentDescription");
            string parentIMBlockId = addGroupListParam.Value<string>("ParentIMBlockId");
            string parentQMBlockId = addGroupListParam.Value<string>("ParentQMBlockId");

            // Only these five parent keys are copied; any other keys on addGroupListParam never
            // reach the per-group services.
            JToken addGroupParam = new JObject
            {
                ["ParentId"] = parentId,
                ["ParentName"] = parentName,
                ["ParentDescription"] = parentDescription,
                ["ParentIMBlockId"] = parentIMBlockId,
                ["ParentQMBlockId"] = parentQMBlockId,
            };

            foreach (JToken groupJToken in groupJArray)
            {
                // Each group gets its own clone, so a service that changes its parameter cannot
                // affect the groups after it.
                AddGroup(addGroupParam.DeepClone(), groupJToken);
            }

            log.Debug("添加完成");
        }

        public void DeleteGroup(JToken param)
        {
            log.Debug("删除通道分组...");

            string moduleType = param.Value<string>("ModuleType");
            string category = param.Value<string>("Category");
            // Routing matches AddGroup, so a group row must carry the same ModuleType and Category
            // it was created with to reach the right deleter.
            if (moduleType == ChannelGroupModuleTypeEnum.DI510)
            {
                DI510GroupService.DeleteGroup(param);
            }
            else if (category == "HP")
            {
                HP510GroupService.DeleteGroup(param);
            }
            else
            {
                DefaultGroupService.DeleteGroup(param);
            };

            log.Debug("删除完成");
        }

        /// <summary>
        /// param is forwarded unchanged as the body of "/Channel/GetGroupList" and selects the
        /// groups to delete.
        /// </summary>
        public void DeleteGroupList(string param)
        {
            log.Debug("删除通道分组列表...");

            log.Debug("调用数据库模块获取需要删除的通道分组列表");
            JArray groupJArray = null;
            // If the request fails, or its result is not a JArray, groupJArray stays null and the
            // method returns without deleting anything.
            ServerClient.CreateRequest("/Channel/GetGroupList", param)
                .Success(groupListObject =>
                {
                    log.Debug("数据库模块成功获取需要删除的通道分组列表");

                    groupJArray = groupListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的通道分组列表");
                })
                .Request();

            if (groupJArray == null || groupJArray.Count < 1)
            {
                log.Debug("删除完成");
                return;
            }

            foreach (JToken groupJToken in groupJArray)
            {
                // Each row from the database is passed whole, so it must include the Id,
                // ModuleType and Category fields the deleters read.
                DeleteGroup(groupJToken);
            }

            log.Debug("删除完成");
        }
    }
}
