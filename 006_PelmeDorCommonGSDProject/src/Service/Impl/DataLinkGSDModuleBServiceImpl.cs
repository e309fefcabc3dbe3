/*
 * Deletes a project's modules under a parent Id together with each module's child data.
 * DeleteModuleList fetches the module list from the event server and passes each token to
 * DeleteModule. DeleteModule reads the module's "Id" and asks five injected services to clear
 * child data keyed by it: sub modules, sub slot items, port sub modules, sub module references and
 * module info. It then asks the server to delete the module record. Request failures are logged
 * and do not stop later steps.
 */
using System;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 数据链路GSD模块B服务实现
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDModuleBService", Type = typeof(IDataLinkGSDModuleBService))]
    public class DataLinkGSDModuleBServiceImpl : IDataLinkGSDModuleBService
    {
        /// <summary>
        /// 事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 数据链路GSD模块信息B服务
        /// </summary>
        [AppResource("Project.DataLinkGSDModuleInfoBService")]
        public IDataLinkGSDModuleInfoBService InfoService;

        /// <summary>
        /// 数据链路GSD子模块B服务
        /// </summary>
        [AppResource("Project.DataLinkGSDSubModuleBService")]
        public IDataLinkGSDSubModuleBService SubModuleService;

        /// <summary>
        /// 数据链路GSD子插槽项B服务
        /// </summary>
        [AppResource("Project.DataLinkGSDSubSlotItemBService")]
        public IDataLinkGSDSubSlotItemBService SubSlotService;

        /// <summary>
        /// 数据链路GSD端口子模块B服务
        /// </summary>
        [AppResource("Project.DataLinkGSDPortSubModuleBService")]
        public IDataLinkGSDPortSubModuleBService PortSubModuleService;

        /// <summary>
        /// 数据链路GSD子模块引用B服务
        /// </summary>
        [AppResource("Project.DataLinkGSDSubModuleReferenceBService")]
        public IDataLinkGSDSubModuleReferenceBService ReferenceService;

        /// <summary>
        /// 删除模块列表
        /// </summary>
        /// <param name="param">模块的父级Id</param>
        public void DeleteModuleList(string param)
        {
            log.Debug("删除项目的GSD模块列表...");

            // 获取模块列表
            log.Debug("调用数据库模块获取需要删除的项目的GSD模块列表");
            // Filled only in the Success callback and read directly after Request() returns. A
            // failed request, a late callback or a non-array response all leave it null.
            JArray moduleJArray = null;
            ServerClient.CreateRequest("/Project/GSD/GetModuleList", param)
                        .Success(moduleListObject =>
                                    {
                                        log.Debug("数据库模块成功获取需要删除的项目的GSD模块列表");
                                        moduleJArray = moduleListObject as JArray;
                                    })
                        .Error(ex =>
                                    {
                                        log.Error(ex, "数据库模块未能成功获取需要删除的项目的GSD模块列表");
                                    })
                        .Request();

            // Null and empty lists both end the method without deleting anything; no error reaches
            // the caller.
            if (moduleJArray == null)
            {
                log.Debug("删除完成");
                return;
            }
            
            if (moduleJArray.Count < 1)
            {
                log.Debug("删除完成");
                return;
            }

            // 删除模块
            foreach (JToken moduleJToken in moduleJArray)
            {
                // Modules are deleted one by one in the order the server returned them. A module
                // with no "Id" still goes through every step with a null id.
                DeleteModule(moduleJToken);
            }
            
            log.Debug("删除完成");
        }

        /// <summary>
        /// 删除模块
        /// </summary>
        /// <param name="param">接收数据的JSON</param>
        public void DeleteModule(JToken param)
        {
            // Unlike the device deletion, this path does not touch interface sub modules, IO
            // config data, module references or any cache. Add a service call here if a module
            // owns more kinds of child data.
            log.Debug("删除项目的GSD模块...");

            // 模块Id
            string id = param.Value<string>("Id");

            // 删除子模块
            SubModuleService.DeleteModuleList(id);

            // 删除子插槽项
            SubSlotService.DeleteItemList(id);

            // 删除端口子模块
            PortSubModuleService.DeleteModuleList(id);

            // 删除引用列表
            ReferenceService.DeleteReferenceList(id);

            // 删除子模块子数据项
            InfoService.DeleteInfoByParentId(id);

            // 删除模块
            log.Debug("调用数据库模块删除项目的GSD模块");
            // The module record goes last, after every child list keyed by its Id has been
            // requested for deletion. The result is only logged.
            ServerClient.CreateRequest("/Project/GSD/DeleteModule", id)
                        .Success(_ =>
                                    {
                                        log.Debug("数据库模块成功删除项目的GSD模块");
                                    })
                        .Error(ex =>
                                    {
                                        log.Error(ex, "数据库模块未能成功删除项目的GSD模块");
                                    })
                        .Request();

            log.Debug("删除完成");
        }

        /// <summary>
        /// Class-wide NLog logger shared by all instances.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
