/*
 * Frees one position resource by sending its id, as param, to /Position/FreeResource. Success and
 * failure are only logged, so callers cannot tell whether the release happened.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Type = typeof(IDataLinkProfiNetSlaveDevicePositionBBReleaser), Name = "DataLinkProfiNetSlaveDevicePositionBBReleaser")]
    public class DataLinkProfiNetSlaveDevicePositionBBReleaserImpl : IDataLinkProfiNetSlaveDevicePositionBBReleaser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public void FreePosition(string param)
        {
            log.Debug("释放PROFINET从站设备位置...");
            log.Debug("调用位置资源模块释放PROFINET从站设备位置");
            // param is the position's Id, which the release helper reads from the by-data-id
            // lookup.
            ServerClient.CreateRequest("/Position/FreeResource", param)
                .Success((object _) =>
                {
                    log.Debug("位置资源模块成功释放PROFINET从站设备位置");
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "位置资源模块未能成功释放PROFINET从站设备位置");
                })
                .Request();
            // This line runs whether the request succeeded or not.
            log.Debug("释放完成");
        }
    }
}
