using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P600.Service.Impl
{
    /// <summary>
    /// 通道分组管理的真正的代理的接口的实现
    /// </summary>
    [AppService(Name = "DataLinkChannelGroupEProxy", Type = typeof(IDataLinkChannelGroupEProxy))]
    public class DataLinkChannelGroupEProxyImpl : IDataLinkChannelGroupEProxy
    {
        /// <summary>
        /// 进程间事件总线的客户端接口的引用
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 通用的通道分组的本地应用事件总线的本地应用事件处理接口的引用
        /// </summary>
        [AppResource("DataLinkChannelGroupAService")]
        public IDataLinkChannelGroupAService GroupService;

        /// <summary>
        /// 通道分组的集合指针管理的辅助接口的引用
        /// </summary>
        [AppResource("DataLinkChannelGroupHubAHelper")]
        public IDataLinkChannelGroupHubAHelper HubHelper;

        /// <summary>
        /// 添加通道分组
        /// </summary>
        /// <param name="param">添加通道分组所需的参数</param>
        /// <returns>成功时返回通道分组的标识，失败时返回null</returns>
        public string AddGroup(JToken param)
        {
#if DEBUG
            log.Debug("添加通道分组...");
#endif
            string groupId = null;

            string parentId = param.Value<string>("ParentId");
            string name = param.Value<string>("Name");
            string positionId = param.Value<string>("PositionId");
            string positionName = param.Value<string>("PositionName");

#if DEBUG
            log.Debug("调用硬件配置模块获取需要添加的通道分组");
#endif
            JToken groupJToken = null;

            ServerClient.CreateRequest("/Hardware/Channel/GetGroupByName", name)
                .Success(groupObject =>
                {
#if DEBUG
                    log.Debug("硬件配置模块成功获取需要添加的通道分组");
#endif
                    groupJToken = groupObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "硬件配置模块未能成功获取需要添加的通道分组");
                })
                .Request();


            if (groupJToken == null)
            {
                log.Error("无法获取需要添加的通道分组");
            }
            else
            {
                JToken parentHubJToken = HubHelper.GetHubByParentId(parentId);
                if (parentHubJToken != null)
                {
                    name = parentHubJToken.Value<string>("Name");
                    string description = parentHubJToken.Value<string>("Description");

                    JToken param0 = new JObject();
                    param0["ParentId"] = parentId;
                    param0["Name"] = name;
                    param0["Description"] = description;

                    groupJToken["PositionId"] = positionId;
                    groupJToken["PositionName"] = positionName;

                    groupId = GroupService.AddGroup(param0, groupJToken);
                }
            }

#if DEBUG
            log.Debug("添加完成");
#endif
            return groupId;
        }

        /// <summary>
        /// 日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
