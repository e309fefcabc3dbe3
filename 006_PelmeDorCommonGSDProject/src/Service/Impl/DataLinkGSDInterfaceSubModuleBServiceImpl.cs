/*
 * Deletes the interface submodules of a project GSD file. DeleteModuleList asks the database route
 * for the submodule list that matches the given parameter and passes each entry to DeleteModule.
 * DeleteModule removes the application relations and text references whose parent is the submodule
 * id, then sends that id to the route that deletes the submodule row.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.DataLinkGSDInterfaceSubModuleBService", Type = typeof(IDataLinkGSDInterfaceSubModuleBService))]
    public class DataLinkGSDInterfaceSubModuleBServiceImpl : IDataLinkGSDInterfaceSubModuleBService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("Project.DataLinkGSDTextReferenceBService")]
        public IDataLinkGSDTextReferenceBService TextReferenceService;
        [AppResource("Project.DataLinkGSDApplicationRelationsBService")]
        public IDataLinkGSDApplicationRelationsBService ApplicationRelationsService;

        public void DeleteModuleList(string param)
        {
            Logger logger = LogManager.GetCurrentClassLogger();
            logger.Debug("删除项目的GSD接口子模块列表...");
            logger.Debug("调用数据库模块获取需要删除的项目的GSD子模块列表");
            JArray moduleJArray = null;
            // The route receives param unchanged, and each entry it returns must carry an Id for
            // DeleteModule to use.
            ServerClient.CreateRequest("/Project/GSD/Interface/Sub/GetModuleList", param)
                .Success(moduleListObject =>
                {
                    logger.Debug("数据库模块成功获取需要删除的项目的GSD子模块列表");
                    moduleJArray = moduleListObject as JArray;
                })
                .Error(ex =>
                {
                    logger.Error(ex, "数据库模块未能成功获取需要删除的项目的GSD子模块列表");
                })
                .Request();
            // A failed lookup leaves the array null, and an empty list also skips the loop, so
            // nothing is deleted in either case.
            if (moduleJArray != null && moduleJArray.Count >= 1)
            {
                foreach (var moduleJToken in moduleJArray)
                {
                    DeleteModule(moduleJToken);
                }
            }
            logger.Debug("删除完成");
        }

        public void DeleteModule(JToken param)
        {
            Logger logger = LogManager.GetCurrentClassLogger();
            logger.Debug("删除项目的GSD接口子模块...");
            var moduleId = param.Value<string>("Id");
            // Records whose parent is this module id are cleared before the module row is deleted
            // below. Id is the only property read from the entry.
            ApplicationRelationsService.DeleteRelationsByParentId(moduleId);
            TextReferenceService.DeleteReferenceByParentId(moduleId);
            logger.Debug("调用数据库模块删除项目的GSD接口子模块");
            ServerClient.CreateRequest("/Project/GSD/Interface/Sub/DeleteModule", moduleId)
                .Success(_ =>
                {
                    logger.Debug("数据库模块成功删除项目的GSD接口子模块");
                })
                .Error(ex =>
                {
                    logger.Error(ex, "数据库模块未能成功删除项目的GSD接口子模块");
                })
                .Request();
            logger.Debug("删除完成");
        }
    }
}
