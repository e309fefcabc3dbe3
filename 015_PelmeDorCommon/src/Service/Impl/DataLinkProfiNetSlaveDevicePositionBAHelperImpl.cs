/*
 * Finds a PROFINET slave device position by key. A copy of param is tagged with the
 * ProfiNetSlaveDevice category and sent to /Position/GetResourceByKey, and the returned JToken, or
 * null, is handed back.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Type = typeof(IDataLinkProfiNetSlaveDevicePositionBAHelper), Name = "DataLinkProfiNetSlaveDevicePositionBAHelper")]
    public class DataLinkProfiNetSlaveDevicePositionBAHelperImpl : IDataLinkProfiNetSlaveDevicePositionBAHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JToken GetPositionByName(JToken param)
        {
            log.Debug("获取PROFINET从站设备位置...");
            JToken positionJToken = null;
            log.Debug("调用位置资源管理模块获取PROFINET从站设备位置");
            // Cloning keeps the Category tag out of the caller's key object.
            var positionKeyJToken = param.DeepClone();
            positionKeyJToken["Category"] = "ProfiNetSlaveDevice";
            // When called from the allocation helper, the body holds ParentId, Name and Category.
            ServerClient.CreateRequest("/Position/GetResourceByKey", positionKeyJToken)
                .Success((object positionObject) =>
                {
                    log.Debug("位置资源管理模块成功获取PROFINET从站设备位置");
                    positionJToken = positionObject as JToken;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "位置资源管理模块未能成功获取PROFINET从站设备位置");
                })
                .Request();
            // Null covers both a failed request and a result that is not a JToken. The allocation
            // helper treats either as "no position" and stops.
            if (positionJToken == null)
            {
                log.Error("无法获取PROFINET从站设备位置");
            }

            log.Debug("获取完成");
            return positionJToken;
        }
    }
}
