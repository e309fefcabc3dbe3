/*
 * Adds a document resource by sending the JSON to "/Text/AddResource" through IEventServerClient
 * and returns the id from the reply. That path matches the controller path and URI of
 * TextResourceController.AddResource. A null param, a failed request or a reply that is not a
 * string all give null, with the failure logged.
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
    /// 文本应用服务实现
    /// </summary>
    [AppService(Name = "TextResourceBAService", Type = typeof(ITextResourceBAService))]
    public class TextResourceBAServiceImpl : ITextResourceBAService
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
        /// 添加文档资源
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>文档资源Id</returns>
        public string AddResource(JToken param)
        {
            log.Debug("添加文档资源...");
            string resourceId = null;
            if (param != null)
            {
                log.Debug("调用数据库模块添加文档资源");
                ServerClient.CreateRequest("/Text/AddResource", param)
                    .Success(resourceIdObject =>
                    {
                        log.Debug("数据库模块成功添加文档资源");
                        // The as cast turns a reply of any other type into null.
                        resourceId = resourceIdObject as string;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功添加文档资源");
                    })
                    .Request();
                // resourceId is read right after Request(), so it holds the reply only if the
                // Success callback has already run by then.
                if (string.IsNullOrEmpty(resourceId))
                {
                    log.Error("无法添加文档资源");
                }
            }
            log.Debug("添加完成");
            return resourceId;
        }
    }
}
