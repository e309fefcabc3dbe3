/*
 * Fetches the document resource list for a parent id by sending it to "/Text/GetResourceList"
 * through IEventServerClient; an empty id skips the request. The reply is kept only if it is a
 * JArray with at least one item. An empty array, a reply of another type and a failed request all
 * return null.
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
    [AppService(Name = "TextResourceBCService", Type = typeof(ITextResourceBCService))]
    public class TextResourceBCServiceImpl : ITextResourceBCService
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
        /// 获取文档资源列表
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>文档资源列表</returns>
        public JArray GetResourceList(string param)
        {
            log.Debug("获取文档资源列表...");
            JArray resourceJArray = null;
            if (!string.IsNullOrEmpty(param))
            {
                log.Debug("调用数据库模块获取文档资源列表");
                ServerClient.CreateRequest("/Text/GetResourceList", param)
                    .Success(resourceListObject =>
                    {
                        log.Debug("数据库模块成功获取文档资源列表");
                        // The as cast makes a reply of any other type null.
                        resourceJArray = resourceListObject as JArray;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取文档资源列表");
                    })
                    .Request();
            }
            log.Debug("获取完成");
            // A reply of [] has Count 0 and yields null, the same as no reply at all.
            if (resourceJArray != null && resourceJArray.Count > 0)
            {
                return resourceJArray;
            }
            return null;
        }
    }
}
