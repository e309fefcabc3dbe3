/*
 * Deletes a list of position resources by passing param unchanged to the position resource
 * module's /Position/DeleteResourceList endpoint. A failure is logged and is not reported to the
 * caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Type = typeof(IDataLinkProfiNetSlaveDevicePositionAReleaser), Name = "DataLinkProfiNetSlaveDevicePositionAReleaser")]
    public class DataLinkProfiNetSlaveDevicePositionAReleaserImpl : IDataLinkProfiNetSlaveDevicePositionAReleaser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public void DeletePositionList(string param)
        {
            log.Debug("删除PROFINET从站设备位置列表...");
            log.Debug("调用位置资源管理模块删除PROFINET从站设备位置列表");
            // Unlike the add and lookup calls, no Category is attached here, so what gets deleted
            // depends only on the content of param.
            ServerClient.CreateRequest("/Position/DeleteResourceList", param)
                .Success((object _) =>
                {
                    log.Debug("位置资源管理模块成功删除PROFINET从站设备位置列表");
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "位置资源管理模块未能成功删除PROFINET从站设备位置列表");
                })
                .Request();
            // This line runs whether the delete succeeded or not.
            log.Debug("删除完成");
        }
    }
}
