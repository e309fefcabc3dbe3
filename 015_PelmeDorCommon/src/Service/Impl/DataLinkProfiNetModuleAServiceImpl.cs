/*
 * Creates one PROFINET module record, then builds what depends on it: its position, an optional
 * data-length reference, the system submodule hub and the physical submodule hub. It reads two
 * tokens: the parent's shared parameters (ParentId, FileId, Name, Description) and the module
 * entry (GSDId, TGSDId, position, fixed flag, order, hub data). When the entry has no TGSDId, the
 * project's GSD module is looked up first and supplies both TGSDId and PhysicalSubSlots. The
 * method returns the new module's id, or null when the lookup or the create request yields none;
 * in that case none of the dependent steps run.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Text;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetModuleAService", Type = typeof(IDataLinkProfiNetModuleAService))]
    public class DataLinkProfiNetModuleAServiceImpl : IDataLinkProfiNetModuleAService
    {
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource(Name = "DataLinkProfiNetModulePositionBDHelper")]
        public IDataLinkProfiNetModulePositionBDHelper PositionHelper;
        [AppResource(Name = "PresentationProfiNetDataLengthPresetBService")]
        public IPresentationProfiNetDataLengthPresetBService DataLengthPresetService;
        [AppResource(Name = "DataLinkProfiNetDataLengthReferenceAService")]
        public IDataLinkProfiNetDataLengthReferenceAService DataLengthReferenceService;
        [AppResource(Name = "DataLinkProfiNetSystemSubModuleHubAService")]
        public IDataLinkProfiNetSystemSubModuleHubAService SystemSubModuleHubService;
        [AppResource(Name = "DataLinkProfiNetSubModuleHubAService")]
        public IDataLinkProfiNetSubModuleHubAService SubModuleHubService;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public string AddModule(JToken addModuleParam, JToken moduleJToken)
        {
            // Stays null on every path where the module is not created, so a null return tells the
            // caller nothing was added.
            string moduleId = null;
            log.Debug("添加PROFINET模块...");

            //获取必要值
            string parentId = addModuleParam.Value<string>("ParentId");
            string fileId = addModuleParam.Value<string>("FileId");
            string gSDId = addModuleParam.Value<string>("GSDId");
            string tGSDId = addModuleParam.Value<string>("TGSDId");
            string name = addModuleParam.Value<string>("Name");
            string description = addModuleParam.Value<string>("Description");
            // moduleTGSDId holds the entry's GSDId and moduleGSDTGSDId holds its TGSDId. The
            // create request and both hubs receive them under those same keys.
            string moduleTGSDId = moduleJToken.Value<string>("GSDId");
            string moduleGSDTGSDId = moduleJToken.Value<string>("TGSDId");
            string positionId = moduleJToken.Value<string>("PositionId");
            string positionName = moduleJToken.Value<string>("PositionName");
            string physicalSubSlots = moduleJToken.Value<string>("PhysicalSubSlots");
            bool isFixed = moduleJToken.Value<bool>("IsFixed");
            int orderNumber = moduleJToken.Value<int>("OrderNumber");
            // The hub data is taken out here and forwarded unchanged to the two hub services.
            // SubModuleList becomes null if it is not a JSON array.
            JToken systemSubModuleHubJToken = moduleJToken["SystemSubModuleHub"];
            JArray subModuleHubJArray = moduleJToken["SubModuleList"] as JArray;

            //获取模块的TGSDId
            if (string.IsNullOrEmpty(moduleGSDTGSDId))
            {
                //获取项目的GSD模块
                JToken tGSDModuleJToken = null;
                {
                    //调用数据库模块获取项目的GSD模块
                    log.Debug("调用数据库模块获取项目的GSD模块");
                    // This lookup runs when the entry's TGSDId is null or empty. It is scoped to
                    // the project file (FileId sent as ParentId) and matches on the entry's GSDId.
                    JToken getModuleByGSDIdParam = new JObject();
                    getModuleByGSDIdParam["ParentId"] = fileId;
                    getModuleByGSDIdParam["GSDId"] = moduleTGSDId;
                    ServerClient
                        .CreateRequest("/Project/GSD/GetModuleByGSDId", getModuleByGSDIdParam)
                        .Success((itemObject) =>
                        {
                            log.Debug("数据库模块成功获取项目的GSD模块");
                            tGSDModuleJToken = itemObject as JToken;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "数据库模块未能成功获取项目的GSD模块");
                        })
                        .Request();
                    // Without the project GSD module there is no TGSDId to create the module with.
                    // The method therefore returns null before anything is written.
                    if (tGSDModuleJToken == null)
                    {
                        log.Error("无法获取项目的GSD模块");
                        log.Debug("添加完成");
                        return moduleId;
                    }
                    // Both values are taken from the looked-up module, so in this branch the
                    // entry's own PhysicalSubSlots is discarded.
                    moduleGSDTGSDId = tGSDModuleJToken.Value<string>("Id");
                    physicalSubSlots = tGSDModuleJToken.Value<string>("PhysicalSubSlots");
                }
            }

            //根据位置名称生成模块名称
            string nameTail = positionName;
            // Position names shorter than two characters are left-padded with zeros. With Name
            // "Dev", position "3" gives "Dev_M03", "12" gives "Dev_M12", and an empty position
            // name gives "Dev_M00".
            int nameTailLengthNext = positionName.Length;
            if (nameTailLengthNext < 2)
            {
                nameTail = positionName.PadLeft(2, '0');
            }
            StringBuilder moduleNameBuilder = new StringBuilder(name);
            moduleNameBuilder.Append("_M");
            moduleNameBuilder.Append(nameTail);
            string moduleName = moduleNameBuilder.ToString();

            //根据描述组建模块描述
            StringBuilder moduleDescriptionBuilder = new StringBuilder(description);
            // The description uses the unpadded position name, so "Desc" with position "3" gives
            // "Desc Module(3)".
            moduleDescriptionBuilder.Append(" Module(");
            moduleDescriptionBuilder.Append(positionName);
            moduleDescriptionBuilder.Append(")");
            string moduleDescription = moduleDescriptionBuilder.ToString();

            //调用数据库模块添加PROFINET模块
            log.Debug("调用数据库模块添加PROFINET模块");
            // The create request carries the resolved TGSDId. After a lookup, that is the project
            // GSD module's Id rather than the entry's value.
            JToken createModuleParam = new JObject();
            createModuleParam["ParentId"] = parentId;
            createModuleParam["TGSDId"] = moduleGSDTGSDId;
            createModuleParam["GSDId"] = moduleTGSDId;
            createModuleParam["Name"] = moduleName;
            createModuleParam["IsFixed"] = isFixed;
            createModuleParam["OrderNumber"] = orderNumber;
            createModuleParam["Description"] = moduleDescription;
            ServerClient
                .CreateRequest("/ProfiNet/AddModule", createModuleParam)
                .Success((moduleIdObject) =>
                {
                    log.Debug("数据库模块成功添加PROFINET模块");
                    moduleId = moduleIdObject as string;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功添加PROFINET模块");
                })
                .Request();
            // A failed request or a reply that is not a string leaves moduleId empty. In that case
            // only the error is logged and null is returned, and position, preset and hub setup
            // are all skipped.
            if (string.IsNullOrEmpty(moduleId))
            {
                log.Error("无法添加PROFINET模块");
            }
            else
            {
                {
                    //分配PROFINET模块的位置
                    log.Debug("分配PROFINET模块位置");
                    // The position is allocated under the parent (ParentId) and linked to the new
                    // module through DataId. The helper finds it by PositionId, or by PositionName
                    // when no id is given.
                    JToken allocPositionParam = new JObject();
                    allocPositionParam["ParentId"] = parentId;
                    allocPositionParam["DataId"] = moduleId;
                    allocPositionParam["PositionId"] = positionId;
                    allocPositionParam["PositionName"] = positionName;
                    PositionHelper.AllocPosition(allocPositionParam);
                }
                {
                    //添加预置数据长度
                    JToken presetJToken = DataLengthPresetService.GetPresetByReference(parentId);
                    // The preset is looked up by the parent's id. When no preset exists, the
                    // module simply gets no data-length reference.
                    if (presetJToken != null)
                    {
                        //从预置添加
                        string presetId = presetJToken.Value<string>("Id");
                        // The new module owns the reference (ParentId), and the reference points
                        // at the preset (DataId).
                        JToken addReferenceParam = new JObject();
                        addReferenceParam["ParentId"] = moduleId;
                        addReferenceParam["DataId"] = presetId;
                        DataLengthReferenceService.AddReference(addReferenceParam);
                    }
                }
                {
                    //添加系统子模块块
                    JToken systemSubModuleHubAddParam = new JObject();
                    // Both hubs are parented to the new module and receive the same derived name
                    // and description as the module itself.
                    systemSubModuleHubAddParam["ParentId"] = moduleId;
                    systemSubModuleHubAddParam["FileId"] = fileId;
                    systemSubModuleHubAddParam["GSDId"] = moduleTGSDId;
                    systemSubModuleHubAddParam["TGSDId"] = moduleGSDTGSDId;
                    systemSubModuleHubAddParam["Name"] = moduleName;
                    systemSubModuleHubAddParam["Description"] = moduleDescription;
                    SystemSubModuleHubService.AddHub(systemSubModuleHubAddParam, systemSubModuleHubJToken);
                }
                {
                    //添加物理子模块块
                    JToken subModuleHubAddParam = new JObject();
                    subModuleHubAddParam["ParentId"] = moduleId;
                    subModuleHubAddParam["FileId"] = fileId;
                    subModuleHubAddParam["GSDId"] = moduleTGSDId;
                    subModuleHubAddParam["TGSDId"] = moduleGSDTGSDId;
                    // Only the physical submodule hub receives PhysicalSubSlots. After a lookup,
                    // that value comes from the project GSD module.
                    subModuleHubAddParam["PhysicalSubSlots"] = physicalSubSlots;
                    subModuleHubAddParam["Name"] = moduleName;
                    subModuleHubAddParam["Description"] = moduleDescription;
                    SubModuleHubService.AddHub(subModuleHubAddParam, subModuleHubJArray);
                }
            }

            log.Debug("添加完成");
            // The id is returned even if position allocation or hub creation only logged an error,
            // because those calls report nothing back to this method.
            return moduleId;
        }
    }
}
