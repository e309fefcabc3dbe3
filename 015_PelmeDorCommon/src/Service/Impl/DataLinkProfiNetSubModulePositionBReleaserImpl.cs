/*
 * Frees one position resource by its ID with a single /Position/FreeResource request. The outcome
 * is only written to the log, so callers get no signal of failure.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetSubModulePositionBReleaser", Type = typeof(IDataLinkProfiNetSubModulePositionBReleaser))]
    public class DataLinkProfiNetSubModulePositionBReleaserImpl : IDataLinkProfiNetSubModulePositionBReleaser
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 释放PROFINET子模块位置
        /// </summary>
        /// <param name="param">位置ID</param>
        public void FreePosition(string param)
        {
            log.Debug("释放PROFINET子模块位置...");

            log.Debug("调用位置资源模块释放PROFINET子模块位置");
            // The ID string is the whole request body, with no category and no check for null or
            // empty values. Unlike AllocPosition in
            // DataLinkProfiNetPhysicalSubModulePositionCHelperImpl, no DataId is sent.
            ServerClient
                    .CreateRequest("/Position/FreeResource", param)
                    .Success(_ =>
                    {
                        log.Debug("位置资源模块成功释放PROFINET子模块位置");
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "位置资源模块未能成功释放PROFINET子模块位置");
                    })
                    .Request();

            log.Debug("释放完成");
        }
    }
}
