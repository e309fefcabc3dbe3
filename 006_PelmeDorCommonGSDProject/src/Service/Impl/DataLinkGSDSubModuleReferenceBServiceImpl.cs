/*
 * Deletes every submodule reference under one parent code with a single request through the event
 * server client. The outcome is only logged and nothing is returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 项目的GSD子模块引用数据连接相关服务B的实现。
    /// </summary>
    [AppService(
        Name = "Project.DataLinkGSDSubModuleReferenceBService",
        Type = typeof(IDataLinkGSDSubModuleReferenceBService)
    )]
    public class DataLinkGSDSubModuleReferenceBServiceImpl : IDataLinkGSDSubModuleReferenceBService
    {
        #region 日志组件
        /// <summary>
        /// 类型的静态日志记录器。
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        #region 应用资源
        /// <summary>
        /// 事件服务端客户端。
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        #endregion

        #region 功能方法
        /// <summary>
        /// 删除一个引用列表。
        /// </summary>
        /// <param name="param">引用的父码。</param>
        public void DeleteReferenceList(string param)
        {
            log.Debug("删除项目的GSD子模块引用列表...");
            log.Debug("调用数据库模块删除项目的GSD子模块引用列表");
            // The parent code is sent as the raw string payload. The list is removed by this one
            // request, not item by item.
            this.ServerClient
                .CreateRequest("/Project/GSD/Sub/Module/DeleteReferenceList", param)
                .Success((_) =>
                {
                    log.Debug("数据库模块成功删除项目的GSD子模块引用列表");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功删除项目的GSD子模块引用列表");
                })
                .Request();
            log.Debug("添加完成");
        }
        #endregion
    }
}
