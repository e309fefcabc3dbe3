/*
 * Deletes all position resources under one parent ID with a single /Position/DeleteResourceList
 * request. DataLinkProfiNetSubModuleHubBServiceImpl calls it with the hub ID when removing a hub.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetSubModuleHubPositionReleaser", Type = typeof(IProfiNetSubModuleHubPositionReleaser))]
    public class ProfiNetSubModuleHubPositionReleaserImpl : IProfiNetSubModuleHubPositionReleaser
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 删除PROFINET子模块位置列表
        /// </summary>
        /// <param name="param">父级ID</param>
        public void DeletePositionList(string param)
        {
            log.Debug("删除PROFINET子模块位置列表...");

            log.Debug("调用位置资源管理模块删除PROFINET子模块位置列表");
            // The parent ID is the whole request body, so the request names only the parent and
            // not individual positions. Failures are only logged, so the caller carries on either
            // way.
            ServerClient
                    .CreateRequest("/Position/DeleteResourceList", param)
                    .Success(_ =>
                    {
                        log.Debug("位置资源管理模块成功删除PROFINET子模块位置列表");
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "位置资源管理模块未能成功删除PROFINET子模块位置列表");
                    })
                    .Request();

            log.Debug("删除完成");
        }
    }
}
