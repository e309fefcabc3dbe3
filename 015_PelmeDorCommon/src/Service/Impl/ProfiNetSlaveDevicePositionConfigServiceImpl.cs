/*
 * Queries the position resource service over the event bus for free PROFINET slave device
 * positions of category ProfiNetSlaveDevice under a parent id. It can return either the full list
 * or a single position. Both methods build the same ParentId/Category request and differ only in
 * the endpoint and in how the reply is cast. Results are captured from Success callbacks, and
 * errors are logged and leave null.
 */
using NLog;
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetSlaveDevicePositionConfigService", Type = typeof(IProfiNetSlaveDevicePositionConfigService))]
    public class ProfiNetSlaveDevicePositionConfigServiceImpl : IProfiNetSlaveDevicePositionConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient = null;

        /// <summary>
        /// An empty list is returned as null, so a non-null result holds at least one position.
        /// </summary>
        public JArray GetFreePositionList(string param)
        {
            log.Debug("获取可用的PROFINET从站设备位置列表");

            JArray positionJArray = null;

            log.Debug("调用位置资源管理模块获取可用的PROFINET从站设备位置列表");
            JToken positionParam = new JObject();
            positionParam["ParentId"] = param;
            positionParam["Category"] = "ProfiNetSlaveDevice";    // = ProfiNetSlaveDevicePositionItemRS.Category   避免COM项目编译
            // The result variable is read just after Request(), so only a value stored by the
            // Success callback by then is returned.
            ServerClient.CreateRequest("/Position/GetFreeResourceList", positionParam)
                .Success((object positionListObject) =>
                {
                    log.Debug("位置资源管理模块成功获取可用的PROFINET从站设备位置列表");

                    positionJArray = positionListObject as JArray;

                }).Error((Exception ex) => {
                    log.Error(ex, "位置资源管理模块未能成功获取可用的PROFINET从站设备位置列表");
                }).Request();

            log.Debug("获取完成");

            if (positionJArray != null && positionJArray.Count > 0){
                return positionJArray;
            }
                
            return null;
        }

        /// <summary>
        /// Unlike the list method, this one passes the reply through without a count check. Null
        /// means the request failed, the reply was not a JToken, or no callback had set it.
        /// </summary>
        public JToken GetFreePosition(string param)
        {
            log.Debug("获取可用的PROFINET从站设备位置...");

            JToken positionJToken = null;

            log.Debug("调用数据库模块获取可用的PROFINET从站设备位置");
            JToken positionParam = new JObject();
            positionParam["ParentId"] = param;
            positionParam["Category"] = "ProfiNetSlaveDevice"; // = ProfiNetSlaveDevicePositionItemRS.Category   避免COM项目编译
            // /Position/GetFreeResource asks for one position instead of the whole list.
            ServerClient.CreateRequest("/Position/GetFreeResource", positionParam)
                .Success((object positionObject) =>
                {
                    log.Debug("数据库模块成功获取可用的PROFINET从站设备位置");

                    positionJToken = positionObject as JToken;

                }).Error((Exception ex) => {
                    log.Error(ex, "数据库模块未能成功获取可用的PROFINET从站设备位置");
                }).Request();

            log.Debug("获取完成");
            return positionJToken;
        }
    }
}
