/*
 * Allocates a position to a data component by sending the position id and the component id to the
 * position module's allocation route.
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
    /// 传输通道分组管理D位置助手
    /// </summary>
    [AppService(Name = "TransportChannelGroupDPositionHelper", Type = typeof(ITransportChannelGroupDPositionHelper))]
    public class TransportChannelGroupDPositionHelperImpl : ITransportChannelGroupDPositionHelper
    {
        /// <summary>
        /// 事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 分配通道分组的位置
        /// 参数：
        /// 1. PositionId 资源Id；
        /// 2. DataId 数据组件Id。
        /// </summary>
        /// <param name="param"></param>
        public void AllocPosition(JToken param)
        {
            log.Debug("分配通道分组的位置...");

            string positionId = param.Value<string>("PositionId");
            string dataId = param.Value<string>("DataId");

            // 调用资源管理模块分配通道分组的位置
            log.Debug("调用资源管理模块分配通道分组的位置");
            JToken paramM = new JObject();
            // The caller's PositionId is sent under the key ResourceId, while DataId keeps its
            // name. A missing key in the input becomes a null value in the new object rather than
            // being left out.
            paramM["ResourceId"] = positionId;
            paramM["DataId"] = dataId;
            ServerClient.CreateRequest("/Position/AllocResource", paramM)
                .Success(_ =>
                {
                    log.Debug("资源管理模块成功分配通道分组的位置");
                })
                .Error(ex =>
                {
                    // Failure is only logged and nothing is returned, so callers cannot tell
                    // whether the allocation took place.
                    log.Error(ex, "资源管理模块未能成功分配通道分组的位置");
                })
                .Request();

            log.Debug("分配完成");
        }
    }
}
