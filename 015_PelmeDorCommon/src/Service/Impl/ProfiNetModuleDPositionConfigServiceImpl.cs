/*
 * Looks up the PROFINET slave device named by the request's ParentId through the device helper. It
 * copies that device's TGSDId into a cloned request and hands the request to the module C position
 * service to get the free positions. The caller's token is not modified. A missing device and an
 * empty answer both end as null.
 */
using NLog;
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetModuleDPositionConfigService", Type = typeof(IProfiNetModuleDPositionConfigService))]
    public class ProfiNetModuleDPositionConfigServiceImpl : IProfiNetModuleDPositionConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient = null;

        [AppResource("DataLinkProfiNetSlaveDeviceHelper")]
        public IDataLinkProfiNetSlaveDeviceHelper SlaveDeviceHelper = null;

        [AppResource("ProfiNetModuleCPositionConfigService")]
        public IProfiNetModuleCPositionConfigService PositionService = null;

        /// <summary>
        /// Returns null, not an empty array, when the device lookup fails or the delegated service
        /// yields nothing. ParentId is read from param, and every other key passes through to the
        /// delegate unchanged.
        /// </summary>
        public JArray GetFreePositionList(JToken param)
        {
            log.Debug("获取可用的PROFINET模块位置列表...");

            JArray freePositionJArray = null;

            string parentId = param.Value<string>("ParentId");
            JToken deviceJToken = this.SlaveDeviceHelper.GetDevice(parentId);
            if (null == deviceJToken)
            {
                log.Error("无法获取PROFINET从站设备");
            }
            else
            {
                // 获取从站设备的GSDId
                string gsdId = deviceJToken.Value<string>("TGSDId");

                // 设备模型也是要求GSDId
                JToken newParam = param.DeepClone();
                // DeepClone keeps the caller's param untouched. If the device has no TGSDId, the
                // key is still written, holding a null value.
                newParam["TGSDId"] = gsdId;

                freePositionJArray = this.PositionService.GetFreePositionList(newParam);
            }

            log.Debug("获取完成");
            if (null != freePositionJArray && freePositionJArray.Count > 0){
                return freePositionJArray;
            }
                

            return null;
        }
    }
}
