/*
 * Fetches the GSD value reference stored under a parent Id with one event-server request and
 * returns the reply token. The value D service reads "FileId" and "ValueId" from it.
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
    /// 传输GSD值引用服务实现
    /// </summary>
    [AppService(Name = "Project.TransportGSDValueReferenceService", Type = typeof(ITransportGSDValueReferenceService))]
    public class TransportGSDValueReferenceServiceImpl : ITransportGSDValueReferenceService
    {
        /// <summary>
        /// 事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 获取GSD值引用
        /// </summary>
        /// <param name="param">引用父级Id</param>
        /// <returns>GSD值引用的JSON</returns>
        public JToken GetReferenceByParentId(string param)
        {
            log.Debug("获取项目的GSD值引用...");

            // Stays null unless the Success callback runs before Request() returns and the reply
            // is a JToken.
            JToken referenceJToken = null;

            log.Debug("调用数据库模块获取项目的GSD值引用");
            // The reply is not checked to be an object or to contain any key, so callers must
            // handle null and missing fields themselves.
            ServerClient.CreateRequest("/Project/GSD/Value/GetReferenceByParentId", param)
                        .Success(referenceObject =>
                                    {
                                        log.Debug("数据库模块成功获取项目的GSD值引用");
                                        referenceJToken = referenceObject as JToken;
                                    })
                        .Error(ex =>
                                    {
                                        log.Error(ex, "数据库模块未能成功获取项目的GSD值引用");
                                    })
                        .Request();

            // The same completion log appears whether the request succeeded or failed; the Error
            // callback has already logged any failure.
            log.Debug("获取完成");

            return referenceJToken;
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
