/*
 * Lists where a submodule can be placed by intersecting two lists. The A service gives free
 * physical sub-slot positions under the parent, and the B service gives the GSD slots the
 * submodule is allowed in. The submodule position filter keeps the positions whose Name matches an
 * allowed slot. The calls run A, then B, then the filter, each only when the previous step gave a
 * non-empty array; otherwise the result is null.
 */
using NLog;
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetSubModuleCPositionConfigService", Type = typeof(IProfiNetSubModuleCPositionConfigService))]
    public class ProfiNetSubModuleCPositionConfigServiceImpl : IProfiNetSubModuleCPositionConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("ProfiNetSubModuleAPositionConfigService")]
        public IProfiNetSubModuleAPositionConfigService ModuleAPositionService = null;

        [AppResource("ProfiNetSubModuleBPositionConfigService")]
        public IProfiNetSubModuleBPositionConfigService ModuleBPositionService = null;

        [AppResource("ProfiNetSubModulePositionFilter")]
        public IProfiNetSubModulePositionFilter PositionFilter = null;

        /// <summary>
        /// param needs ParentId, TGSDId and GSDId, and the D service supplies TGSDId from the
        /// submodule hub.
        /// </summary>
        public JArray GetFreePositionList(JToken param)
        {
            log.Debug("获取可用的PROFINET子模块位置列表...");

            JArray freePositionJArray = null;

            string parentId = param.Value<string>("ParentId");
            string TGSDId = param.Value<string>("TGSDId");
            string GSDId = param.Value<string>("GSDId");
            JArray positionJArray = this.ModuleAPositionService.GetFreePositionList(parentId);
            // Both null and empty are checked because the A service does not turn an empty reply
            // into null.
            if (null == positionJArray)
            {

            }
            else
            {
                if (positionJArray.Count < 1)
                {

                }
                else
                {
                    // ParentId here carries the TGSDId, not the parent id, which is used only for
                    // the A lookup.
                    JToken Param = new JObject();
                    Param["ParentId"] = TGSDId;
                    Param["GSDId"] = GSDId;
                    JArray slotJArray = this.ModuleBPositionService.GetSlotList(Param);
                    if (null == slotJArray)
                    {

                    }
                    else
                    {
                        if (slotJArray.Count < 1)
                        {

                        }
                        else
                        {
                            // The filter may itself return null when no name matches.
                            freePositionJArray = PositionFilter.FilterFreePositionList(positionJArray, slotJArray);
                        }
                    }
                }
            }

            log.Debug("获取完成");
            if (null != freePositionJArray && freePositionJArray.Count > 0)
            {
                return freePositionJArray;
            }


            return null;
        }
    }
}
