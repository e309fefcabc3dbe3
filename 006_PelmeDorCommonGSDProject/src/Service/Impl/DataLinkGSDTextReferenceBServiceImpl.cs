/*
 * Deletes GSD text references by sending the given string unchanged to
 * /Project/GSD/Text/DeleteReferenceByParentId.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl {
    /// <summary>
    /// 项目的GSD文本引用业务接口实现
    /// </summary>
    [AppService(
        Name = "Project.DataLinkGSDTextReferenceBService",
        Type = typeof(IDataLinkGSDTextReferenceBService))]
    public class DataLinkGSDTextReferenceBServiceImpl : IDataLinkGSDTextReferenceBService {
        /// <summary>
        /// 日志工具
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        public void DeleteReferenceByParentId(string param) {
            log.Debug("删除项目的GSD文本引用...");
            log.Debug("调用数据库模块删除项目的GSD文本引用");
            // Nothing is returned, so a caller cannot tell success from failure; errors reach only
            // the log.
            ServerClient
                .CreateRequest("/Project/GSD/Text/DeleteReferenceByParentId", param)
                .Success(delegate (object _) {
                    log.Debug("数据库模块成功删除项目的GSD文本引用");
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "数据库模块未能成功删除项目的GSD文本引用");
                })
                .Request();
            log.Debug("删除完成");
        }

    }
}
