/*
 * Starts a channel-group refresh. It fetches the groups under a parent from the event server, then
 * hands each group to one of two group refresh services, chosen by the group's Category. Each
 * chosen service renames the group and then its channels and their variables, so one call here
 * renames a parent's whole tree.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(
        Name = "DataLinkChannelGroupRefreshProxy",
        Type = typeof(IDataLinkChannelGroupRefreshProxy)
        )]
    public class DataLinkChannelGroupRefreshProxyImpl : IDataLinkChannelGroupRefreshProxy
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkChannelGroupRefreshService")]
        public IDataLinkChannelGroupRefreshService GroupService;

        [AppResource("DataLinkDXChannelGroupRefreshService")]
        public IDataLinkDXChannelGroupRefreshService DXGroupService;

        /// <summary>
        /// The whole param (ParentId, Name, Description) goes unchanged to every group, so each
        /// group's new name is built from the same base Name.
        /// </summary>
        public void UpdateGroupList(JToken param)
        {
            log.Debug("修改通道分组列表...");
            // 从修改通道分组列表的参数对象中获取父元素标识
            String parentId = param.Value<String>("ParentId");
            log.Debug("调用数据库模块获取通道分组列表");
            // 声明一个存放通道分组列表的临时对象
            JArray groupJArray = null;
            // Only the ParentId string is sent. The list stays null if the request fails or
            // returns something other than a JArray.
            ServerClient.CreateRequest("/Channel/GetGroupList", parentId)
                .Success(groupListObject => {
                    log.Debug("数据库模块成功获取通道分组列表");
                    groupJArray = groupListObject as JArray;
                })
                .Error(ex => {
                    log.Error(ex, "数据库模块未能成功获取通道分组列表");
                })
                .Request();
            // A null or empty list skips the loop, so a failed lookup ends quietly with no group
            // changed.
            if (groupJArray != null) {
                foreach (var groupJToken in groupJArray) {
                    UpdateGroup(param, groupJToken);
                }
            }
            log.Debug("修改完成");
        }

        public void UpdateGroup(JToken updateGroupParam, JToken groupJToken)
        {
            log.Debug("修改通道分组...");
            String category = groupJToken.Value<String>("Category");
            // Routing is an exact, case-sensitive string match. Only Category "DX" goes to
            // DXGroupService; any other value, including a missing one (null), goes to
            // GroupService.
            if (category == "DX")
            {
                DXGroupService.UpdateGroup(updateGroupParam, groupJToken);
            }
            else
            {
                GroupService.UpdateGroup(updateGroupParam, groupJToken);
            }
            log.Debug("修改完成");
        }
    }
}
