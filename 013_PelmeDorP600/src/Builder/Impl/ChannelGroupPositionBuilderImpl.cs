/*
 * Looks up the position name of a channel group through the resource management module. The
 * request sends the caller's ParentId and DataId with Category set to "ChannelGroup", and the
 * reply's Name field is the result.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Builder.Impl
{
    [AppService(Name = "ChannelGroupPositionBuilder", Type = typeof(IChannelGroupPositionBuilder))]
    public class ChannelGroupPositionBuilderImpl : IChannelGroupPositionBuilder
    {
        // 获取全局记录器
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public string GetPositionName(JToken param)
        {
            log.Debug("获取通道分组的位置名称...");

            // "0" is returned when the request fails or yields no token. A position that is found
            // but has no Name gives null instead.
            string positionName = "0";

            // 调用资源管理模块获取通道分组的位置
            log.Debug("调用资源管理模块获取通道分组的位置");
            JToken positionJToken = null;
            // The token is cloned so the added Category does not change the caller's token.
            JToken param1 = param.DeepClone();
            param1["Category"] = "ChannelGroup";
            ServerClient.CreateRequest("/Position/GetResourceByDataId", param1)
                .Success((positionObject) => {
                    log.Debug("资源管理模块成功获取通道分组的位置");
                    positionJToken = positionObject as JToken;
                })
                .Error((ex) => {
                    log.Error(ex, "资源管理模块未能成功获取通道分组的位置");
                })
                .Request();

            if (positionJToken != null)
            {
                positionName = positionJToken.Value<string>("Name");
            }

            log.Debug("获取完成");

            return positionName;
        }

    }

}
