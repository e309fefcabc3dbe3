/*
 * Frees a position by id through the position module's free route, sending the bare id string as
 * the request body.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Service.Impl
{
    /// <summary>
    /// 传输通道分组管理C位置助手
    /// </summary>
    [AppService(Name = "TransportChannelGroupCPositionHelper", Type = typeof(ITransportChannelGroupCPositionHelper))]
    public class TransportChannelGroupCPositionHelperImpl : ITransportChannelGroupCPositionHelper
    {
        /// <summary>
        /// 事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 释放通道分组的位置
        /// 参数：
        /// 1. param 资源Id。
        /// </summary>
        /// <param name="param"></param>
        public void FreePosition(string param)
        {
            log.Debug("释放通道分组的位置...");

            // 调用资源管理模块释放通道分组位置
            log.Debug("调用资源管理模块释放通道分组的位置");
            // The outcome is only logged, and the method returns normally either way. UpdateGroup
            // therefore goes on to allocate the new position even if this free failed.
            ServerClient.CreateRequest("/Position/FreeResource", param)
                .Success(_ =>
                {
                    log.Debug("资源管理模块成功释放通道分组的位置");
                })
                .Error(ex =>
                {
                    log.Error(ex, "资源管理模块未能成功释放通道分组的位置");
                })
                .Request();

            log.Debug("释放完成");
        }
    }
}
