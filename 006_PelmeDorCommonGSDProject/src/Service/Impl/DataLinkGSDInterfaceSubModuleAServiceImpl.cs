/*
 * Adds the interface submodules of a GSD file to the project. AddModuleList numbers the incoming
 * modules by position and hands each one to AddModule together with the shared parent and file
 * ids. AddModule copies selected properties into a new JSON object and sends it to the database
 * route. When a module id comes back, it adds a name text reference and any application relations
 * under that id. When no id comes back, neither follow-up is added.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.DataLinkGSDInterfaceSubModuleAService", Type = typeof(IDataLinkGSDInterfaceSubModuleAService))]
    public class DataLinkGSDInterfaceSubModuleAServiceImpl : IDataLinkGSDInterfaceSubModuleAService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("Project.DataLinkGSDTextReferenceAService")]
        public IDataLinkGSDTextReferenceAService TextReferenceService;
        [AppResource("Project.DataLinkGSDApplicationRelationsAService")]
        public IDataLinkGSDApplicationRelationsAService ApplicationRelationsService;

        public void AddModuleList(JToken addModuleListParam, JArray moduleJArray)
        {
            Logger logger = LogManager.GetCurrentClassLogger();
            logger.Debug("添加项目的GSD接口子模块列表...");
            if (moduleJArray != null && moduleJArray.Count >= 1)
            {
                int index = 0;
                foreach (var moduleJToken in moduleJArray)
                {
                    // OrderNumber is written into the caller's own token, so the input array is
                    // changed. For three modules the values are 0, 1 and 2, matching their array
                    // order.
                    moduleJToken["OrderNumber"] = index;
                    index++;
                    AddModule(addModuleListParam, moduleJToken);
                }
            }
            logger.Debug("添加完成");
        }

        public void AddModule(JToken addModuleParam, JToken moduleJToken)
        {
            Logger logger = LogManager.GetCurrentClassLogger();
            logger.Debug("添加项目的GSD接口子模块...");
            #region 获取数据
            // ParentId and FileId come from the shared parameter and the rest from the module
            // token. FileId is not sent with the module row; it is used only for the text
            // reference.
            var interfaceSubModuleId = addModuleParam.Value<string>("ParentId");
            var fileId = addModuleParam.Value<string>("FileId");
            var gsdId = moduleJToken.Value<string>("GSDId");
            var subModuleIdentNumber = moduleJToken.Value<string>("SubModuleIdentNumber");
            var textId = moduleJToken.Value<string>("TextId");
            var subSlotNumber = moduleJToken.Value<string>("SubSlotNumber");
            var supportedProtocols = moduleJToken.Value<string>("SupportedProtocols");
            int orderNumber = moduleJToken.Value<int>("OrderNumber");
            JToken applicationRelationsJToken = moduleJToken["ApplicationRelations"];
            #endregion
            logger.Debug("调用数据库模块添加项目的GSD接口子模块");
            string moduleId = null;
            // Only these seven properties are sent. Anything else on the module token, including
            // ApplicationRelations, stays out of the database request.
            JToken dataParam = new JObject();
            dataParam["ParentId"] = interfaceSubModuleId;
            dataParam["GSDId"] = gsdId;
            dataParam["SubModuleIdentNumber"] = subModuleIdentNumber;
            dataParam["TextId"] = textId;
            dataParam["SubSlotNumber"] = subSlotNumber;
            dataParam["SupportedProtocols"] = supportedProtocols;
            dataParam["OrderNumber"] = orderNumber;
            ServerClient.CreateRequest("/Project/GSD/Interface/Sub/AddModule", dataParam)
                .Success(moduleIdObject =>
                {
                    logger.Debug("数据库模块成功添加项目的GSD接口子模块");
                    moduleId = moduleIdObject as string;
                })
                .Error(ex =>
                {
                    logger.Error(ex, "数据库模块未能成功添加项目的GSD接口子模块");
                })
                .Request();
            if (string.IsNullOrEmpty(moduleId))
            {
                logger.Error("无法添加项目的GSD接口子模块");
            }
            else
            {
                // This reference links the new module to its name text under Category Name. It is
                // skipped when the module has no TextId.
                if (!string.IsNullOrEmpty(textId))
                {
                    logger.Debug("添加项目的GSD名称文本引用");
                    var referenceParam = new JObject();
                    referenceParam["ParentId"] = moduleId;
                    referenceParam["Category"] = "Name";
                    referenceParam["FileId"] = fileId;
                    referenceParam["TextId"] = textId;
                    TextReferenceService.AddReference(referenceParam);
                }
                // The relations token is passed as it was read, with only the new module id set as
                // parent.
                if (applicationRelationsJToken != null)
                {
                    var relationsAddParam = new JObject();
                    relationsAddParam["ParentId"] = moduleId;
                    ApplicationRelationsService.AddRelations(relationsAddParam, applicationRelationsJToken);
                }
            }
            logger.Debug("添加完成");
        }
    }
}
