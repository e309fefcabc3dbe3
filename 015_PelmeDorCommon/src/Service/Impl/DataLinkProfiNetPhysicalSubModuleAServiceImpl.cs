
/*
 * Adds a physical PROFINET submodule in several dependent steps and returns its new id, or null
 * when it could not be created. Hub-level values come from addModuleParam and submodule values
 * from moduleJToken. When the submodule has no TGSD id, one is resolved through the event server.
 * The code then builds a name and description and asks the server to add the record. Only after
 * the server returns an id does it reserve the slot, link a data length preset if the parent has
 * one, and create the variable group hub and argument groups under that id.
 */
namespace PelmeDor.Common.Service.Impl
{
    //------------------------------------------------
    //数据链服务 - PROFINET物理子模块 
    //------------------------------------------------
    using Mimevan.Tools.Bus.Local;
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using System.Text;

    /// <summary>
    /// Registered under the name that both DataLinkProfiNetSubModuleAService and
    /// DataLinkProfiNetSubModuleCService inject as their physical submodule service.
    /// </summary>
    [AppService(Name = "DataLinkProfiNetPhysicalSubModuleAService", Type = typeof(IDataLinkProfiNetPhysicalSubModuleAService))]
    public class DataLinkProfiNetPhysicalSubModuleAServiceImpl : IDataLinkProfiNetPhysicalSubModuleAService
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkProfiNetPhysicalSubModulePositionDHelper")]
        public IDataLinkProfiNetPhysicalSubModulePositionDHelper PositionHelper;

        [AppResource("PresentationProfiNetDataLengthPresetBService")]
        public IPresentationProfiNetDataLengthPresetBService DataLengthPresetService;

        [AppResource("DataLinkProfiNetDataLengthReferenceAService")]
        public IDataLinkProfiNetDataLengthReferenceAService DataLengthReferenceService;

        [AppResource("DataLinkProfiNetVariableGroupHubAService")]
        public IDataLinkProfiNetVariableGroupHubAService VariableGroupHubService;

        [AppResource("DataLinkProfiNetArgumentGroupAService")]
        public IDataLinkProfiNetArgumentGroupAService ArgumentGroupService;

        [AppResource("DataLinkProfiNetSubModuleCALVOMEXNameHelper")]
        public IDataLinkProfiNetSubModuleCALVOMEXNameHelper CALVOMEXNameHelper;

        /// <summary>
        /// The returned id is the one from the server add call. It is null when the TGSD lookup or
        /// the add fails, and the steps after the add never change it.
        /// </summary>
        public string AddModule(JToken addModuleParam, JToken moduleJToken)
        {
            log.Debug("添加PROFINET物理子模块...");

            //step001
            string parentId = addModuleParam.Value<string>("ParentId");
            string fileId = addModuleParam.Value<string>("FileId");
            string gsdId = addModuleParam.Value<string>("GSDId");
            string tgsdId = addModuleParam.Value<string>("TGSDId");
            string name = addModuleParam.Value<string>("Name");
            string description = addModuleParam.Value<string>("Description");

            string moduleGSDId = moduleJToken.Value<string>("GSDId");
            string moduleTGSDId = moduleJToken.Value<string>("TGSDId");
            string positionId = moduleJToken.Value<string>("PositionId");
            string positionName = moduleJToken.Value<string>("PositionName");
            bool isFixed = moduleJToken.Value<bool>("IsFixed");
            int orderNumber = moduleJToken.Value<int>("OrderNumber");

            // Both lists are cast with as, so a missing key or a non-array value gives null. They
            // are passed unchanged to the hub and group services.
            JArray variableGroupList = moduleJToken["VariableGroupList"] as JArray;
            JArray argumentGroupList = moduleJToken["ArgumentGroupList"] as JArray;

            string moduleId = null;

            // A submodule without its own TGSD id takes the id of the project's GSD submodule
            // found under the file for the given GSD id.
            if (string.IsNullOrEmpty(moduleTGSDId))
            {
                log.Debug("调用数据库模块获取项目的GSD子模块");
                JToken itemJToken = null;
                JToken itemParam = new JObject();
                itemParam["ParentId"] = fileId;
                itemParam["GSDId"] = moduleGSDId;

                this.ServerClient.CreateRequest("/Project/GSD/Sub/GetModuleByGSDId", itemParam)
                    .Success((itemObject) => {
                        log.Debug("数据库模块成功获取项目的GSD子模块");
                        itemJToken = itemObject as JToken;
                    })
                    .Error((ex) => {
                        log.Error(ex, "数据库模块未能成功获取项目的GSD子模块");
                    }).Request();

                // The lookup result is read right after Request() returns. If neither callback set
                // it, nothing is added and null is returned.
                if (itemJToken == null) {
                    log.Error("无法获取项目的GSD子模块");
                    goto _ending;
                }

                moduleTGSDId = itemJToken.Value<string>("Id");
            }

            // Positions shorter than two characters are zero-padded, so "3" becomes "03", while
            // "12" or "123" stay as they are. Only the name uses the padded form; the description
            // keeps the raw positionName.
            string positionString = positionName;
            int positionLength = positionName.Length;
            if (positionLength < 2)
            {
                positionString = positionName.PadLeft(2, '0');
            }

            // An empty or null result from this helper makes the name use "_SM" as its middle
            // part.
            string tgsdNameDankPart = CALVOMEXNameHelper.GetName(moduleTGSDId);

            //拼接名字后一部分
            StringBuilder tgsdLastBuilder = new StringBuilder(name);
            // The name is hub name + CALVOMEX part (or "_SM" when that part is empty) + padded
            // position. For example, hub "Dev", no CALVOMEX part and slot "3" give "Dev_SM03".
            if (string.IsNullOrEmpty(tgsdNameDankPart))
            {
                tgsdLastBuilder.Append("_SM");
            }
            else
            {
                tgsdLastBuilder.Append(tgsdNameDankPart);
            }
            tgsdLastBuilder.Append(positionString);

            string tgsdLastString = tgsdLastBuilder.ToString();

            //拼接描述
            StringBuilder descBuilder = new StringBuilder(description);
            // The description is the hub description followed by the raw position; for example,
            // "Drive" and "3" give "Drive Sub Module(3)".
            descBuilder.Append(" Sub Module(");
            descBuilder.Append(positionName);
            descBuilder.Append(")");

            string descString = descBuilder.ToString();
            log.Debug("调用数据库模块添加PROFINET物理子模块");

            JToken addParam = new JObject();
            addParam["ParentId"] = parentId;
            addParam["TGSDId"] = moduleTGSDId;
            addParam["GSDId"] = moduleGSDId;
            addParam["Name"] = tgsdLastString;
            // Hard-coded false, because this service only creates physical submodule records.
            addParam["IsVirtual"] = false;
            addParam["IsFixed"] = isFixed;
            addParam["OrderNumber"] = orderNumber;
            addParam["Description"] = descString;

            this.ServerClient.CreateRequest("/ProfiNet/Sub/AddModule", addParam)
                .Success((moduleIdObject) => {
                    log.Debug("数据库模块成功添加PROFINET物理子模块");
                    moduleId = moduleIdObject as string;
                })
                .Error((ex) => {
                    log.Error(ex, "数据库模块未能成功添加PROFINET物理子模块");
                }).Request();

            // An empty or null id ends the method before any position, length reference, hub or
            // group is created for it.
            if (string.IsNullOrEmpty(moduleId))
            {
                log.Error("无法添加PROFINET物理子模块");
                goto _ending;
            }

            //step002 分配位置资源
            log.Debug("分配PROFINET物理子模块位置");
            // PositionId may be empty; the position helper then finds the slot by PositionName
            // under the same parent.
            JToken posParam = new JObject();
            posParam["ParentId"] = parentId;
            posParam["PositionId"] = positionId;
            posParam["PositionName"] = positionName;
            posParam["DataId"] = moduleId;

            // The helper returns nothing, so a missing or already occupied slot neither stops the
            // remaining steps nor changes the returned id.
            PositionHelper.AllocPosition(posParam);

            //step003 添加数据链 - PROFINET的数据长度引用
            JToken lengthPresetJToken = this.DataLengthPresetService.GetPresetByReference(parentId);

            // The preset is looked up by the parent's id, and a null result just skips the length
            // reference.
            if (lengthPresetJToken != null)
            {
                string lengthPresetId = lengthPresetJToken.Value<string>("Id");
                JToken lengthRefJToken = new JObject();
                lengthRefJToken["ParentId"] = moduleId;
                lengthRefJToken["DataId"] = lengthPresetId;

                this.DataLengthReferenceService.AddReference(lengthRefJToken);
            }

            //step004 添加数据链 - PROFINET的变体组枢纽
            JToken vgHubParam = new JObject();
            // The hub reuses the built name and description, so it carries the same labels as the
            // submodule record.
            vgHubParam["ParentId"] = moduleId;
            vgHubParam["TGSDId"] = moduleTGSDId;
            vgHubParam["Name"] = tgsdLastString;
            vgHubParam["Description"] = descString;

            this.VariableGroupHubService.AddHub(vgHubParam, variableGroupList);

            //step005 添加数据链 - PROFINET的参数组 管理
            JToken argGroupParam = new JObject();
            argGroupParam["ParentId"] = moduleId;
            argGroupParam["TGSDId"] = moduleTGSDId;

            // Argument groups are attached to the new module together with the resolved TGSD id.
            this.ArgumentGroupService.AddGroupList(argGroupParam, argumentGroupList);
            //end
            _ending:

            log.Debug("添加完成");
            // Reached both on success and through the early exits; on those exits moduleId is
            // still null.
            return moduleId;
        }

    }
}
