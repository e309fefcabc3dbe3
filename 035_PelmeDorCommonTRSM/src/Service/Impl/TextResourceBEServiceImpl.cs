/*
 * Fetches a document resource by key through "/Text/GetResourceByKey" on IEventServerClient and
 * returns the reply as a JToken, or null. Unlike the parent-id lookup, there is no check on param,
 * so a request is sent even for a null key.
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
    [AppService(Name = "TextResourceBEService", Type = typeof(ITextResourceBEService))]
    public class TextResourceBEServiceImpl : ITextResourceBEService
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
        /// 根据键获取文档资源
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>文档资源</returns>
        public JToken GetResourceByKey(JToken param)
        {
            log.Debug("根据添加获取文档资源...");
            JToken resourceJToken = null;
            log.Debug("调用数据库模块获取文档资源");
            // The token is forwarded as it is, so validation rests with the receiving side.
            ServerClient.CreateRequest("/Text/GetResourceByKey", param)
                .Success(resourceObject =>
                {
                    log.Debug("数据库模块成功获取文档资源");
                    resourceJToken = resourceObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取文档资源");
                })
                .Request();
            log.Debug("获取完成");
            // Null means the request failed or the reply was not a JToken.
            return resourceJToken;
        }
    }
}
