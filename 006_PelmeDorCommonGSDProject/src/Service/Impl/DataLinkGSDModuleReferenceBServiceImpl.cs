/*
 * Deletes a project's module reference list under a parent Id with one event-server request. The
 * device deletion calls it with a device Id.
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
    /// 数据链路GSD模块引用B服务实现
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDModuleReferenceBService", Type = typeof(IDataLinkGSDModuleReferenceBService))]
    public class DataLinkGSDModuleReferenceBServiceImpl : IDataLinkGSDModuleReferenceBService
    {
        /// <summary>
        /// 事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 删除模块引用列表
        /// </summary>
        /// <param name="param">模块引用的父级Id</param>
        public void DeleteReferenceList(string param)
        {
            log.Debug("删除项目的GSD模块引用列表...");

            log.Debug("调用数据库模块删除项目的GSD模块引用列表");
            // The parent Id is passed through unchanged. Success and failure are both only logged
            // and the method has no return value, so callers never learn the outcome.
            ServerClient.CreateRequest("/Project/GSD/Module/DeleteReferenceList", param)
                        .Success(_ =>
                                    {
                                        log.Debug("数据库模块成功删除项目的GSD模块引用列表");
                                    })
                        .Error(ex =>
                                    {
                                        log.Error(ex, "数据库模块未能成功删除项目的GSD模块引用列表");
                                    })
                        .Request();
            
            log.Debug("添加完成");
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
