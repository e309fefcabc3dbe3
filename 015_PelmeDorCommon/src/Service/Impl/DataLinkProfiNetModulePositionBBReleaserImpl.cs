/*
 * Frees a position by sending the caller's string unchanged to /Position/FreeResource. The string
 * is not checked here. The outcome is only logged, so a failed release is not reported back to the
 * caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET模块位置列表BB释放器实现类
    /// </summary>
    [AppService(Name = "DataLinkProfiNetModulePositionBBReleaser", Type = typeof(IDataLinkProfiNetModulePositionBBReleaser))]
    public class DataLinkProfiNetModulePositionBBReleaserImpl : IDataLinkProfiNetModulePositionBBReleaser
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
            log.Debug($"释放PROFINET模块位置...");

            log.Debug($"调用位置资源模块释放位置");

            // 请求位置资源模块释放位置
            ServerClient
                .CreateRequest("/Position/FreeResource", param)
                .Success((_) =>
                {
                    log.Debug($"位置资源模块成功释放位置");
                })
                .Error((ex) =>
                {
                    log.Error(ex, $"位置资源模块未能成功释放位置");
                })
                .Request();
            
            // This is logged after every request, including failed ones, because the Error
            // callback only logs.
            log.Debug($"释放完成");
        }
    }
}
