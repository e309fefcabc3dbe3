/*
 * Deletes a document resource by sending its id to "/Text/DeleteResource" through
 * IEventServerClient. An empty id sends nothing. Success and failure are only logged, and the
 * caller receives no result either way.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.TRSM.Service.Impl
{
    /// <summary>
    /// 文档应用服务实现
    /// </summary>
    [AppService(Name = "TextResourceBBService", Type = typeof(ITextResourceBBService))]
    public class TextResourceBBServiceImpl : ITextResourceBBService
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 删除文档资源
        /// </summary>
        /// <param name="param">参数</param>
        public void DeleteResource(string param)
        {
            log.Debug("删除文档资源...");
            if (!string.IsNullOrEmpty(param))
            {
                log.Debug("调用数据库模块删除文档资源");
                // Errors from the remote side reach only the Error callback's log, so the caller
                // cannot tell whether the delete happened.
                ServerClient.CreateRequest("/Text/DeleteResource", param)
                    .Success(_ =>
                    {
                        log.Debug("数据库模块成功删除文档资源");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功删除文档资源");
                    })
                    .Request();
            }
            log.Debug("删除完成");
        }
    }
}
