/*
 * Resolves the system submodule hub named by the request's ParentId and adds the hub's TGSDId to a
 * deep copy of the request. It then delegates to the port submodule C service, which needs both
 * TGSDId and GSDId. A missing hub is logged and, like an empty answer, yields null.
 */
using NLog;
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetPortSubModulePositionDConfigService", Type = typeof(IProfiNetPortSubModulePositionDConfigService))]
    public class ProfiNetPortSubModulePositionDConfigServiceImpl : IProfiNetPortSubModulePositionDConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("DataLinkProfiNetSystemSubModuleHubHelper")]
        public IDataLinkProfiNetSystemSubModuleHubHelper HubHelper = null;

        [AppResource("ProfiNetPortSubModulePositionCConfigService")]
        public IProfiNetPortSubModulePositionCConfigService PositionService = null;

        /// <summary>
        /// GSDId and ParentId must already be in param, since only TGSDId is added. The clone
        /// leaves the caller's token unchanged.
        /// </summary>
        public JArray GetFreePositionList(JToken param)
        {
            log.Debug("获取可用的PROFINET端口子模块位置列表...");

            JArray freePositionJArray = null;

            string parentId = param.Value<string>("ParentId");
            JToken hubJToken = this.HubHelper.GetHub(parentId);
            if (null == hubJToken)
            {
                log.Error("无法获取PROFINET系统子模块集线器");
            }
            else
            {
                // 获取系统子模块集线器的TGSDId
                string TGSDId = hubJToken.Value<string>("TGSDId");

                // 端口子模块     要求TGSDId和GSDId
                JToken newParam = param.DeepClone();
                // Overwrites any TGSDId the caller sent, and writes a null value when the hub
                // lacks one.
                newParam["TGSDId"] = TGSDId;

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
