/*
 * Deletes a project's GSD port submodules together with their dependent records. DeleteModuleList
 * asks the database route for the submodules that match the given parameter and calls DeleteModule
 * for each one. DeleteModule uses the submodule's Id to remove the MAU type list, device info and
 * text references stored under it, and then deletes the submodule row itself.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.DataLinkGSDPortSubModuleBService", Type = typeof(IDataLinkGSDPortSubModuleBService))]
    public class DataLinkGSDPortSubModuleBServiceImpl : IDataLinkGSDPortSubModuleBService
    {
        // 日志文件
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("Project.DataLinkGSDTextReferenceBService")]
        public IDataLinkGSDTextReferenceBService TextReferenceService;

        [AppResource("Project.DataLinkGSDModuleInfoBService")]
        public IDataLinkGSDModuleInfoBService InfoService;

        [AppResource("Project.DataLinkGSDMAUTypeListBService")]
        public IDataLinkGSDMAUTypeListBService MAUTypeListService;

        /// <summary>
        /// 删除GSD端口子模块列表
        /// </summary>
        /// <param name="param"></param>
        public void DeleteModuleList(string param)
        {
            log.Debug("删除GSD端口子模块列表...");

            log.Debug("调用数据库模块获取需要删除的GSD端口子模块列表");

            // Stays null if the request fails or the result is not a JArray, and in that case
            // nothing is deleted.
            JArray moduleJArray = null;

            ServerClient
                .CreateRequest("/Project/GSD/Port/Sub/GetModuleList", param)
                .Success(moduleListObject =>
                {
                    log.Debug("数据库模块成功获取需要删除的GSD端口子模块列表");

                    moduleJArray = moduleListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的GSD端口子模块列表");
                })
                .Request();

            if (moduleJArray != null && moduleJArray.Count > 0)
            {
                foreach (JToken moduleJToken in moduleJArray)
                {
                    this.DeleteModule(moduleJToken);
                }
            }

            log.Debug("删除完成");
        }

        /// <summary>
        /// 删除GSD端口子模块
        /// </summary>
        /// <param name="param"></param>
        public void DeleteModule(JToken param)
        {
            log.Debug("删除GSD端口子模块...");

            // The record's Id is the ParentId that the dependent records were stored under when
            // the submodule was added.
            string moduleId = param.Value<string>("Id");

            /** 删除最大用户单元类型列表 */
            this.MAUTypeListService.DeleteListByParentId(moduleId);

            /** 删除设备信息 */
            this.InfoService.DeleteInfoByParentId(moduleId);

            /** 删除文本引用 */
            this.TextReferenceService.DeleteReferenceByParentId(moduleId);

            log.Debug("调用数据库模块删除GSD端口子模块");

            // The outcome of this request is only logged, and the method returns nothing in either
            // case.
            ServerClient
                .CreateRequest("/Project/GSD/Port/Sub/DeleteModule", moduleId)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功删除GSD端口子模块");
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功删除GSD端口子模块");
                })
                .Request();

            log.Debug("删除完成");
        }
    }
}
