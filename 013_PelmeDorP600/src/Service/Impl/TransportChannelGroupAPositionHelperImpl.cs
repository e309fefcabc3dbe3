/*
 * Looks up the position record that a channel group occupies. It sends ParentId and DataId to the
 * position module's by-data-id route with the category fixed to ChannelGroup, and returns the
 * record as a JToken or null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Service.Impl
{
    /// <summary>
    /// 传输通道分组管理A位置助手
    /// </summary>
    [AppService(Name = "TransportChannelGroupAPositionHelper", Type = typeof(ITransportChannelGroupAPositionHelper))]
    public class TransportChannelGroupAPositionHelperImpl : ITransportChannelGroupAPositionHelper
    {
        /// <summary>
        /// 事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 获取通道分组的位置
        /// 参数：
        /// 1. ParentId 父级Id；
        /// 2. DataId 数据组件Id；
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JToken GetPositionByDataId(JToken param)
        {
            log.Debug("获取通道分组的位置...");

            // 调用资源管理模块获取通道分组的位置
            log.Debug("调用资源管理模块获取通道分组的位置");

            JToken positionJToken = null;
            JToken paramM = param.DeepClone();
            // The clone keeps the caller's token unmodified while Category is added, and any
            // Category the caller passed is overwritten.
            paramM["Category"] = "ChannelGroup";
            ServerClient.CreateRequest("/Position/GetResourceByDataId", paramM)
                .Success(positionObject =>
                {
                    log.Debug("资源管理模块成功获取通道分组的位置");
                    // A reply that is not a JToken becomes null through the as cast.
                    positionJToken = positionObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "资源管理模块未能成功获取通道分组的位置");
                })
                .Request();
            // Null, logged here as an error, means the lookup failed or found nothing. UpdateGroup
            // in the transport group service then skips all its changes.
            if (positionJToken == null)
            {
                log.Error("无法获取通道分组的位置");
            }

            log.Debug("获取完成");
            return positionJToken;
        }
    }
}
