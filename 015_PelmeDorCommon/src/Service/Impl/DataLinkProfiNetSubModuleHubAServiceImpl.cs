/*
 * Creates a submodule hub and everything that hangs off it. A hub record is first added through
 * the database module. Only when that returns an ID are three follow-up steps run with the new hub
 * as parent: position resources are built from PhysicalSubSlots, a data length reference is linked
 * if the original parent has a preset, and the submodule list is added through ModuleService.
 * DataLinkProfiNetSubModuleHubBServiceImpl removes the same parts in reverse order.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetSubModuleHubAService", Type = typeof(IDataLinkProfiNetSubModuleHubAService))]
    public class DataLinkProfiNetSubModuleHubAServiceImpl : IDataLinkProfiNetSubModuleHubAService
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 数据库模块 - PROFINET子模块集线器 - 位置管理 - 助手
        /// </summary>
        [AppResource("ProfiNetSubModuleHubPositionBHelper")]
        public IProfiNetSubModuleHubPositionBHelper PositionHelper;

        /// <summary>
        /// 演算模块配置模块 - PROFINET子模块 - 预设数据长度
        /// </summary>
        [AppResource("PresentationProfiNetDataLengthPresetBService")]
        public IPresentationProfiNetDataLengthPresetBService DataLengthPresetService;

        /// <summary>
        /// 数据库模块 - ProFINET子模块 - 数据长度 - 引用服务
        /// </summary>
        [AppResource("DataLinkProfiNetDataLengthReferenceAService")]
        public IDataLinkProfiNetDataLengthReferenceAService DataLengthReferenceService;

        /// <summary>
        /// 数据库模块 - PROFINET子模块 - 模块服务
        /// </summary>
        [AppResource("DataLinkProfiNetSubModuleEService")]
        public IDataLinkProfiNetSubModuleEService ModuleService;

        /// <summary>
        /// 添加PROFINET子模块集线器
        /// </summary>
        /// <param name="addHubParam">集线器参数</param>
        /// <param name="moduleJArray">子模块列表</param>
        /// <returns>新添加的PROFINET子模块集线器ID</returns>
        public string AddHub(JToken addHubParam, JArray moduleJArray)
        {
            log.Debug("添加PROFINET子模块集线器...");

            // Set only by the Success callback of the add-hub request.
            string hubId = null;

            string parentId = addHubParam.Value<string>("ParentId");            
            string fileId = addHubParam.Value<string>("FileId");
            string gsdId = addHubParam.Value<string>("GSDId");
            string tgsdId = addHubParam.Value<string>("TGSDId");
            // PhysicalSubSlots is not stored on the hub record. It is used only to build the
            // position list once the hub exists.
            string physicalSubSlots = addHubParam.Value<string>("PhysicalSubSlots");
            string name = addHubParam.Value<string>("Name");
            string description = addHubParam.Value<string>("Description");

            log.Debug("调用数据库模块添加PROFINET子模块集线器");
            JToken addHubData = new JObject();
            addHubData["ParentId"] = parentId;
            addHubData["FileId"] = fileId;
            addHubData["GSDId"] = gsdId;
            addHubData["TGSDId"] = tgsdId;
            addHubData["Name"] = name;
            addHubData["Description"] = description;
            ServerClient
                    .CreateRequest("/ProfiNet/Sub/Module/AddHub", addHubData)
                    .Success(hubIdObject =>
                    {
                        log.Debug("数据库模块成功添加PROFINET子模块集线器");
                        hubId = hubIdObject as string;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功添加PROFINET子模块集线器");
                    })
                    .Request();

            // Every child record needs the hub ID as its ParentId, so none are created without it.
            // The method then logs and returns the null or empty ID.
            if (string.IsNullOrEmpty(hubId))
            {
                log.Error("无法添加PROFINET子模块集线器");
            }
            else
            {
                JToken addPositionData = new JObject();
                addPositionData["ParentId"] = hubId;
                addPositionData["PhysicalSubSlots"] = physicalSubSlots;
                PositionHelper.AddPositionList(addPositionData);

                // The preset is looked up by the caller's ParentId, not the new hub ID, but the
                // reference created from it is attached to the hub.
                JToken preset = DataLengthPresetService.GetPresetByReference(parentId);
                if (preset != null)
                {
                    string dataId = preset.Value<string>("Id");
                    JToken addDataLengthReferenceData = new JObject();
                    addDataLengthReferenceData["ParentId"] = hubId;
                    addDataLengthReferenceData["DataId"] = dataId;
                    DataLengthReferenceService.AddReference(addDataLengthReferenceData);
                }

                // Same fields as the hub request, but ParentId is replaced by the hub ID so the
                // modules are added under the hub. moduleJArray may be null or empty, in which
                // case ModuleService fetches the list by TGSDId.
                JToken addModuleListParam = new JObject();
                addModuleListParam["ParentId"] = hubId;
                addModuleListParam["FileId"] = fileId;
                addModuleListParam["GSDId"] = gsdId;
                addModuleListParam["TGSDId"] = tgsdId;
                addModuleListParam["Name"] = name;
                addModuleListParam["Description"] = description;
                ModuleService.AddModuleList(addModuleListParam, moduleJArray);
            }

            log.Debug("添加完成");

            // Callers should treat a null or empty result as failure, because the hub request's
            // own error is only logged.
            return hubId;
        }
    }
}
