/*
 * Deletes all positions belonging to one parent with a single DeleteResourceList request to the
 * position resource endpoint.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetSystemSubModuleHubPositionReleaser", Type = typeof(IDataLinkProfiNetSystemSubModuleHubPositionReleaser))]
    public class DataLinkProfiNetSystemSubModuleHubPositionReleaserImpl : IDataLinkProfiNetSystemSubModuleHubPositionReleaser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        /// <summary>
        /// param is sent unchanged; in the hub delete path it is the hub id. A failure is only
        /// logged, so the caller is not told about it.
        /// </summary>
        public void DeletePositionList(string param)
        {
            log.Debug("删除PROFINET系统子模块位置列表...");

            log.Debug("调用位置资源管理模块删除PROFINET系统子模块位置列表");
            ServerClient.CreateRequest("/Position/DeleteResourceList", param)
                .Success(_ =>
                {
                    log.Debug("位置资源管理模块成功删除PROFINET系统子模块位置列表");
                })
                .Error(ex =>
                {
                    log.Error(ex, "位置资源管理模块未能成功删除PROFINET系统子模块位置列表");
                })
                .Request();

            log.Debug("删除完成");
        }
    }
}
