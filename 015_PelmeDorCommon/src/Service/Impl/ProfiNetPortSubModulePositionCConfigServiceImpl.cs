/*
 * Lists where a port submodule can go by combining two sources. The A service gives the free
 * sub-slot positions under the parent, and the B service gives the GSD slots the submodule allows.
 * The port submodule filter then keeps the positions whose names match an allowed slot. The B
 * request is made only once the A list is non-empty, and any step that yields null or nothing
 * stops the chain with a null result.
 */
using NLog;
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetPortSubModulePositionCConfigService", Type = typeof(IProfiNetPortSubModulePositionCConfigService))]
    public class ProfiNetPortSubModulePositionCConfigServiceImpl : IProfiNetPortSubModulePositionCConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("ProfiNetPortSubModulePositionAConfigService")]
        public IProfiNetPortSubModulePositionAConfigService PositionAService = null;

        [AppResource("ProfiNetPortSubModulePositionBConfigService")]
        public IProfiNetPortSubModulePositionBConfigService PositionBService = null;

        [AppResource("ProfiNetPortSubModulePositionFilter")]
        public IProfiNetPortSubModulePositionFilter PositionFilter = null;

        /// <summary>
        /// param must carry ParentId, TGSDId and GSDId. The D service supplies TGSDId from the hub
        /// and passes the other keys through.
        /// </summary>
        public JArray GetFreePositionList(JToken param)
        {
            log.Debug("获取可用的PROFINET端口子模块位置列表...");

            JArray freePositionJArray = null;

            string parentId = param.Value<string>("ParentId");
            string TGSDId = param.Value<string>("TGSDId");
            string GSDId = param.Value<string>("GSDId");
            JArray positionJArray = this.PositionAService.GetFreePositionList(parentId);
            // Null and empty are checked separately because the A service returns an empty array
            // as it got it. Both cases leave freePositionJArray null.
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
                    // The B request reuses the key name ParentId but puts the TGSDId value in it,
                    // alongside GSDId. The parent id itself is used only for the A lookup.
                    JToken Param = new JObject();
                    Param["ParentId"] = TGSDId;
                    Param["GSDId"] = GSDId;
                    JArray slotJArray = this.PositionBService.GetSlotList(Param);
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
                            // The filter also returns null when nothing matches, and the final
                            // check passes that through.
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
