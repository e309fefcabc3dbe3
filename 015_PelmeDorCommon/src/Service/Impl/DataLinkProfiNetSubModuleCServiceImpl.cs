
/*
 * Adds a submodule to a hub chosen by parent id. It loads the hub record and resolves the slot
 * name when only a slot id is given. It then fetches the submodule definition from the hardware
 * configuration by TGSD id and hands it, with the hub values, to the physical submodule service.
 * The result is that service's id, or null when the hub, the slot or the definition cannot be
 * found.
 */
namespace PelmeDor.Common.Service.Impl
{
    //------------------------------------------------
    //数据链服务 - PROFINET子模块
    //------------------------------------------------
    using Mimevan.Tools.Bus.Local;
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;

    [AppService(Name = "DataLinkProfiNetSubModuleCService", Type = typeof(IDataLinkProfiNetSubModuleCService))]
    public class DataLinkProfiNetSubModuleCServiceImpl : IDataLinkProfiNetSubModuleCService
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkProfiNetSubModuleHubHelper")]
        public IDataLinkProfiNetSubModuleHubHelper HubHelper;

        [AppResource("DataLinkProfiNetPhysicalSubModulePositionBHelper")]
        public IDataLinkProfiNetPhysicalSubModulePositionBHelper PositionHelper;

        [AppResource("DataLinkProfiNetPhysicalSubModuleAService")]
        public IDataLinkProfiNetPhysicalSubModuleAService ModuleService;

        /// <summary>
        /// param gives ParentId, the submodule's TGSDId, and a PositionId, a PositionName or both.
        /// </summary>
        public string AddModule(JToken param)
        {
            log.Debug("添加PROFINET子模块...");

            //step001
            string moduleId = null;

            string parentId = param.Value<string>("ParentId");
            string tgsdId = param.Value<string>("TGSDId");

            string positionId = param.Value<string>("PositionId");
            string positionName = param.Value<string>("PositionName");
            //end

            //step002
            JToken hubJToken = this.HubHelper.GetHub(parentId);

            if (hubJToken == null)
            {
                log.Error("无法获取添加PROFINET子模块的PROFINET子模块集线器");
                goto _ending;
            }

            // When a name is given, the slot id is not looked up; PositionId is passed on as
            // given, possibly empty.
            if (string.IsNullOrEmpty(positionName))
            {
                JToken posJToken = this.PositionHelper.GetPosition(positionId);

                if (posJToken == null)
                {
                    log.Error("无法获取PROFINET子模块的位置");
                    goto _ending;
                }

                positionName = posJToken.Value<string>("Name");
            }

            // The hub supplies the file, GSD and TGSD ids plus the name and description from which
            // the physical service builds the submodule's own name and description.
            string fileId = hubJToken.Value<string>("FileId");
            string gsdId = hubJToken.Value<string>("GSDId");
            string topTGSDId = hubJToken.Value<string>("TGSDId");
            string hubName = hubJToken.Value<string>("Name");
            string description = hubJToken.Value<string>("Description");
            //end

            //step003
            log.Debug("调用硬件配置模块获取需要添加的PROFINET子模块");
            JToken moduleJToken = null;
            // The request body here is the bare TGSD id string rather than a JSON object.
            this.ServerClient.CreateRequest("/Hardware/ProfiNet/Sub/GetModule", tgsdId)
                .Success((moduleObject) => {
                    log.Debug("硬件配置模块成功获取需要添加的PROFINET子模块");
                    moduleJToken = moduleObject as JToken;
                })
                .Error((ex) => {
                    log.Error(ex, "硬件配置模块未能成功获取需要添加的PROFINET子模块");
                }).Request();

            if (moduleJToken == null)
            {
                log.Error("无法获取需要添加的PROFINET子模块");
                goto _ending;
            }

            JToken addModuleParam = new JObject();
            addModuleParam["ParentId"] = parentId;
            addModuleParam["FileId"] = fileId;
            addModuleParam["GSDId"] = gsdId;
            // This is the hub's TGSD id; the submodule's own GSD and TGSD ids travel inside
            // moduleJToken.
            addModuleParam["TGSDId"] = topTGSDId;
            addModuleParam["Name"] = hubName;
            addModuleParam["Description"] = description;

            // The slot is written into the fetched definition, because the physical service reads
            // PositionId and PositionName from moduleJToken.
            moduleJToken["PositionId"] = positionId;
            moduleJToken["PositionName"] = positionName;

            moduleId = this.ModuleService.AddModule(addModuleParam, moduleJToken);
            //end
            _ending:

            log.Debug("添加完成");
            return moduleId;
        }

    }
}
