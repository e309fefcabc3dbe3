/*
 * Frees a position by sending the caller's string unchanged to /Position/FreeResource. The D
 * helper passes the old position's Id before allocating a new one. The outcome is only logged and
 * not returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET模块位置B助手实现类
    /// </summary>
    [AppService(Name = "TransportProfiNetModulePositionBHelper", Type = typeof(ITransportProfiNetModulePositionBHelper))]
    public class TransportProfiNetModulePositionBHelperImpl : ITransportProfiNetModulePositionBHelper
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        // 接口实现

        public void FreePosition(string param)
        {
            log.Debug($"释放PROFINET模块的位置...");

            log.Debug($"调用位置资源管理模块释放PROFINET模块的位置");

            // 请求位置资源管理模块释放PROFINET模块的位置
            ServerClient
                .CreateRequest("/Position/FreeResource", param)
                .Success((_) =>
                {
                    log.Debug($"位置资源管理模块成功释放PROFINET模块的位置");
                })
                .Error((ex) =>
                {
                    log.Error(ex, $"位置资源管理模块未能成功释放PROFINET模块的位置");
                })
                .Request();

            // This is reached whether or not the release succeeded, and the D helper goes on to
            // allocate the new position in either case.
            log.Debug($"释放完成");
        }
    }
}
