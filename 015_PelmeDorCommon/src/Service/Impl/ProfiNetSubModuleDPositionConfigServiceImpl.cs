/*
 * Finds the submodule hub for the request's ParentId and copies the hub's TGSDId into a deep clone
 * of the request. It forwards that clone to the submodule C service, which also needs GSDId from
 * the caller. A missing hub is logged as an error, and that case and an empty result both come
 * back as null.
 */
using NLog;
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetSubModuleDPositionConfigService", Type = typeof(IProfiNetSubModuleDPositionConfigService))]
    public class ProfiNetSubModuleDPositionConfigServiceImpl : IProfiNetSubModuleDPositionConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("DataLinkProfiNetSubModuleHubHelper")]
        public IDataLinkProfiNetSubModuleHubHelper HubHelper = null;

        [AppResource("ProfiNetSubModuleCPositionConfigService")]
        public IProfiNetSubModuleCPositionConfigService PositionService = null;

        /// <summary>
        /// The caller's param is never modified, and ParentId is used for the hub lookup and passed
        /// on unchanged.
        /// </summary>
        public JArray GetFreePositionList(JToken param)
        {
            log.Debug("获取可用的PROFINET子模块位置列表...");

            JArray freePositionJArray = null;

            string parentId = param.Value<string>("ParentId");
            JToken hubJToken = this.HubHelper.GetHub(parentId);
            if (null == hubJToken)
            {
                log.Error("无法获取PROFINET子模块集线器");
            }
            else
            {
                // 获取子模块集线器的TGSDId
                string TGSDId = hubJToken.Value<string>("TGSDId");

                // 其他子模块     要求TGSDId和GSDId
                JToken newParam = param.DeepClone();
                // Replaces any caller-supplied TGSDId, and if the hub has none, the key holds a
                // null value.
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
