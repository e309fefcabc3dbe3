/*
 * Fetches one document resource for a parent id through "/Text/GetResourceByParentId" on
 * IEventServerClient and returns the reply as a JToken. An empty id skips the request. A failed
 * request or a reply that is not a JToken returns null, with failures logged.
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
    [AppService(Name = "TextResourceBDService", Type = typeof(ITextResourceBDService))]
    public class TextResourceBDServiceImpl : ITextResourceBDService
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
        /// 根据父项获取文档资源
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>文档资源</returns>
        public JToken GetResourceByParentId(string param)
        {
            log.Debug("根据父项获取文档资源...");
            JToken resourceJToken = null;
            if (!string.IsNullOrEmpty(param))
            {
                log.Debug("调用数据库模块获取文档资源");
                ServerClient.CreateRequest("/Text/GetResourceByParentId", param)
                    .Success(resourceObject =>
                    {
                        log.Debug("数据库模块成功获取文档资源");
                        // The as cast gives null for a reply of any other type.
                        resourceJToken = resourceObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取文档资源");
                    })
                    .Request();
            }
            log.Debug("获取完成");
            // Null covers a skipped request, a failed request and a reply of another type, so
            // callers cannot tell these apart.
            return resourceJToken;
        }
    }
}
