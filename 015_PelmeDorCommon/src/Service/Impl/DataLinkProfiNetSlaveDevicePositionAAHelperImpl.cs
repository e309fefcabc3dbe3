/*
 * Registers one PROFINET slave device position with the position resource module. It posts a copy
 * of param, tagged with a fixed Category and Description, to /Position/AddResource.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Type = typeof(IDataLinkProfiNetSlaveDevicePositionAAHelper), Name = "DataLinkProfiNetSlaveDevicePositionAAHelper")]
    public class DataLinkProfiNetSlaveDevicePositionAAHelperImpl : IDataLinkProfiNetSlaveDevicePositionAAHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public void AddPosition(JToken param)
        {
            log.Debug("添加PROFINET从站设备位置...");
            log.Debug("调用位置资源管理模块添加PROFINET从站设备位置");
            // DeepClone keeps the two added fields from being written back into the caller's
            // object.
            var positionJToken = param.DeepClone();
            // The by-name and by-data-id lookups add this same Category value, which is what lets
            // them find positions created here.
            positionJToken["Category"] = "ProfiNetSlaveDevice";
            positionJToken["Description"] = "ProfiNet Slave Device Position";
            // The outcome is only logged, so the caller cannot tell whether the position was
            // added.
            ServerClient.CreateRequest("/Position/AddResource", positionJToken)
                .Success((object _) =>
                {
                    log.Debug("位置资源管理模块成功添加PROFINET从站设备位置");
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "位置资源管理模块未能成功添加PROFINET从站设备位置");
                })
                .Request();
            log.Debug("添加完成");
        }
    }
}
