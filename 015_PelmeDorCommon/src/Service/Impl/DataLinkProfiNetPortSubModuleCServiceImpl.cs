/*
 * Adds a physical port submodule under a system submodule hub, starting from a request that
 * carries only ParentId, TGSDId and a position id or name. It loads the hub by ParentId, fills in
 * a missing position name from the position lookup, and fetches the submodule template from the
 * hardware configuration side by TGSDId. The hub's FileId, GSDId, TGSDId, Name and Description
 * become the parent token, and the position is written into the template. Both then go to the
 * physical add service. Any failed step logs an error and the method returns null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetPortSubModuleCService", Type = typeof(IDataLinkProfiNetPortSubModuleCService))]
    public class DataLinkProfiNetPortSubModuleCServiceImpl : IDataLinkProfiNetPortSubModuleCService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkProfiNetSystemSubModuleHubHelper")]
        public IDataLinkProfiNetSystemSubModuleHubHelper HubHelper;

        [AppResource("DataLinkProfiNetPhysicalPortSubModulePositionBHelper")]
        public IDataLinkProfiNetPhysicalPortSubModulePositionBHelper PositionHelper;

        /// <summary>
        /// The physical add service is called directly, so this path skips the virtual/physical
        /// routing done in the PortSubModuleA service.
        /// </summary>
        [AppResource("DataLinkProfiNetPhysicalPortSubModuleAService")]
        public IDataLinkProfiNetPhysicalPortSubModuleAService ModuleService;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public string AddModule(JToken param)
        {
            log.Debug("添加PROFINET端口子模块...");

            string moduleId = null;

            string parentId = param.Value<string>("ParentId");
            string tgsdPSMId = param.Value<string>("TGSDId");
            string positionId = param.Value<string>("PositionId");
            string positionName = param.Value<string>("PositionName");

            {
                JToken hubJToken = HubHelper.GetHub(parentId);

                // Without the hub none of the parent fields can be filled, so nothing is added.
                if (hubJToken == null)
                {
                    log.Error("无法获取添加PROFINET端口子模块的PROFINET系统子模块集线器");
                }
                else
                {
                    bool positionFound = true;

                    // Only an empty name triggers the lookup by PositionId. A supplied name is
                    // used as given, even when PositionId is also set.
                    if (string.IsNullOrEmpty(positionName))
                    {
                        JToken positionJToken = PositionHelper.GetPosition(positionId);

                        if (positionJToken == null)
                        {
                            log.Error("无法获取PROFINET端口子模块的位置");
                            positionFound = false;
                        }
                        else
                        {
                            positionName = positionJToken.Value<string>("Name");
                        }
                    }

                    if (positionFound)
                    {
                        string fileId = hubJToken.Value<string>("FileId");
                        string gsdId = hubJToken.Value<string>("GSDId");
                        string tgsdId = hubJToken.Value<string>("TGSDId");
                        string name = hubJToken.Value<string>("Name");
                        string desc = hubJToken.Value<string>("Description");

                        JToken moduleJToken;

                        {
                            log.Debug("调用硬件配置模块获取需要添加的PROFINET端口子模块");

                            moduleJToken = null;

                            void successAction(object moduleObject)
                            {
                                log.Debug("硬件配置模块成功获取需要添加的PROFINET端口子模块");
                                moduleJToken = moduleObject as JToken;
                            }
                            void errorAction(System.Exception ex) => log.Error(ex, "硬件配置模块未能成功获取需要添加的PROFINET端口子模块");

                            // The template is requested using the TGSDId from the incoming
                            // request, not the hub's TGSDId read above.
                            ServerClient.CreateRequest("/Hardware/ProfiNet/Port/Sub/GetModule", tgsdPSMId).Success(successAction).Error(errorAction).Request();
                        }

                        if (moduleJToken == null)
                        {
                            log.Error("无法获取需要添加的PROFINET端口子模块");
                        }
                        else
                        {
                            JToken addModuleParam = new JObject();
                            {
                                addModuleParam["ParentId"] = parentId;
                                addModuleParam["FileId"] = fileId;
                                addModuleParam["GSDId"] = gsdId;
                                addModuleParam["TGSDId"] = tgsdId;
                                addModuleParam["Name"] = name;
                                addModuleParam["Description"] = desc;
                            }

                            {
                                // These keys are written onto the fetched token itself. The
                                // physical add service reads them back, and if PositionId is empty
                                // its position helper searches by this name.
                                moduleJToken["PositionId"] = positionId;
                                moduleJToken["PositionName"] = positionName;
                            }

                            moduleId = ModuleService.AddModule(addModuleParam, moduleJToken);
                        }
                    }
                }
            }

            log.Debug("添加完成");

            return moduleId;
        }
    }
}
