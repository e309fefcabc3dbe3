/*
 * Fetches one position record by its id from the position module over the event bus and returns it
 * as a JToken.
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
    /// 传输通道分组管理B位置助手
    /// </summary>
    [AppService(Name = "TransportChannelGroupBPositionHelper", Type = typeof(ITransportChannelGroupBPositionHelper))]
    public class TransportChannelGroupBPositionHelperImpl : ITransportChannelGroupBPositionHelper
    {
        /// <summary>
        /// 事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 获取通道分组的位置
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JToken GetPosition(string param)
        {
            log.Debug("获取通道分组的位置...");

            JToken positionJToken = null;

            // 调用资源管理模块获取通道分组位置
            log.Debug("调用资源管理模块获取通道分组位置");
            // The bare id string is the whole request body.
            ServerClient.CreateRequest("/Position/GetResource", param)
                .Success(positionObject =>
                {
                    log.Debug("资源管理模块成功获取通道分组位置");
                    positionJToken = positionObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "资源管理模块未能成功获取通道分组位置");
                })
                .Request();

            log.Debug("获取完成");
            // Null means a failed request or a reply that is not a JToken. Unlike the by-data-id
            // lookup, this method logs no error of its own and leaves that to the caller.
            return positionJToken;
        }
    }
}
