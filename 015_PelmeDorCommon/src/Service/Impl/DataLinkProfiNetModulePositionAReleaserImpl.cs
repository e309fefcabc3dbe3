/*
 * Deletes a list of PROFINET module positions by sending the caller's string unchanged to
 * /Position/DeleteResourceList. The string is neither parsed nor checked here. Success and failure
 * are only logged, so the caller gets no result and no error back from this method.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET模块位置列表A释放器实现类
    /// </summary>
    [AppService(Name = "DataLinkProfiNetModulePositionAReleaser", Type = typeof(IDataLinkProfiNetModulePositionAReleaser))]
    public class DataLinkProfiNetModulePositionAReleaserImpl : IDataLinkProfiNetModulePositionAReleaser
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

        public void DeletePositionList(string param)
        {
            log.Debug($"删除PROFINET模块位置列表...");

            log.Debug($"调用位置资源管理模块删除PROFINET模块位置列表");

            // 请求位置资源管理模块删除PROFINET模块位置列表
            ServerClient
                .CreateRequest("/Position/DeleteResourceList", param)
                .Success((_) =>
                {
                    log.Debug($"位置资源管理模块成功删除PROFINET模块位置列表");
                })
                .Error((ex) =>
                {
                    log.Error(ex, $"位置资源管理模块未能成功删除PROFINET模块位置列表");
                })
                .Request();

            // This line is written after the request whether it succeeded or failed.
            log.Debug($"删除完成");
        }
    }
}
