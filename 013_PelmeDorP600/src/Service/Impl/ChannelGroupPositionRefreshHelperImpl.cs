/*
 * Looks up a channel group's position by asking the event server's "/Position/GetResourceByDataId"
 * route for the resource with the given DataId, tagged with Category "ChannelGroup". Both group
 * refresh services call it and stop their work when it returns null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using NLog;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(
        Name = "ChannelGroupPositionRefreshHelper",
        Type = typeof(IChannelGroupPositionRefreshHelper)
    )]
    public class ChannelGroupPositionRefreshHelperImpl : IChannelGroupPositionRefreshHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Returns the position object, whose Id and Name the callers read. It returns null when
        /// the request fails or its result is not a JToken.
        /// </summary>
        public JToken GetPosition(JToken param)
        {
            log.Debug("获取通道分组的位置...");
            log.Debug("调用资源管理模块获取通道分组的位置");
            // 声明一个通道分组位置的令牌
            JToken positionJToken = null;
            // 克隆一份查询通道分组的位置的参数对象
            JToken param1 = param.DeepClone();
            // 在查询通道分组的位置的参数对象中插入资源分类的键值对
            param1["Category"] = "ChannelGroup";
            // The query is a deep clone, so adding Category leaves the caller's object untouched.
            // For example, {ParentId, DataId} is sent as {ParentId, DataId, Category:
            // "ChannelGroup"}.
            ServerClient.CreateRequest("/Position/GetResourceByDataId", param1)
                .Success(positionObject => {
                    log.Debug("资源管理模块成功获取通道分组的位置");
                    positionJToken = positionObject as JToken;
                })
                .Error(ex => {
                    log.Error(ex, "资源管理模块未能成功获取通道分组的位置");
                })
                .Request();
            log.Debug("获取完成");
            // positionJToken is set only inside the Success callback, so this is null unless that
            // callback ran before Request returned.
            return positionJToken;
        }
    }

}
