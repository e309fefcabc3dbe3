/*
 * Looks up the position currently bound to a data id. A copy of param with the ProfiNetSlaveDevice
 * category is sent to /Position/GetResourceByDataId, and the matching position is returned, or
 * null on failure. The release helper uses it to find the position id to free.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Type = typeof(IDataLinkProfiNetSlaveDevicePositionBAReleaser), Name = "DataLinkProfiNetSlaveDevicePositionBAReleaser")]
    public class DataLinkProfiNetSlaveDevicePositionBAReleaserImpl : IDataLinkProfiNetSlaveDevicePositionBAReleaser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JToken GetPoistion(JToken param)
        {
            log.Debug("获取PROFINET从站设备位置...");
            JToken positionJToken = null;
            log.Debug("调用位置资源管理模块获取位置");
            // param is cloned so the caller's token does not gain a Category field.
            var positionKeyJToken = param.DeepClone();
            positionKeyJToken["Category"] = "ProfiNetSlaveDevice";
            // Only the endpoint differs from the by-name lookup; the category tag and the null
            // handling are the same.
            ServerClient.CreateRequest("/Position/GetResourceByDataId", positionKeyJToken)
                .Success((object positionObject) =>
                {
                    log.Debug("位置资源管理模块成功获取位置");
                    positionJToken = positionObject as JToken;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "位置资源管理模块未能成功获取位置");
                })
                .Request();
            // A null here makes the release helper skip the free call entirely.
            if (positionJToken == null)
            {
                log.Error("无法获取PROFINET从站设备位置");
            }

            log.Debug("获取完成");
            return positionJToken;
        }
    }
}
