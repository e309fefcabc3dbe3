/*
 * Loads one GSD value by its Id from the event server and passes the raw token to the value A
 * service, which adds help text and options. Null is returned when the server gives nothing
 * usable.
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
    /// 传输自动配置的GSD值服务实现
    /// </summary>
    [AppService(Name = "Project.TransportGSDValueBService", Type = typeof(ITransportGSDValueBService))]
    public class TransportGSDValueBServiceImpl : ITransportGSDValueBService
    {
        /// <summary>
        /// 事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 传输自动配置的GSD值A服务
        /// </summary>
        [AppResource("Project.TransportGSDValueAService")]
        public ITransportGSDValueAService ValueService;

        /// <summary>
        /// 获取GSD值
        /// </summary>
        /// <param name="param">GSD值Id</param>
        /// <returns>GSD值的视图的JSON</returns>
        public JToken GetValue(string param)
        {
            log.Debug("获取项目的GSD值...");

            JToken valueJToken = null;

            log.Debug("调用数据库模块获取项目的GSD值");
            // Set only inside the Success callback and checked after Request() returns. Any reply
            // that is not a JToken becomes null through the as cast.
            JToken tempJToken = null;
            ServerClient.CreateRequest("/Project/GSD/GetValue", param)
                        .Success(valueObject =>
                                    {
                                        log.Debug("数据库模块成功获取项目的GSD值");
                                        tempJToken = valueObject as JToken;
                                    })
                        .Error(ex =>
                                    {
                                        log.Error(ex, "数据库模块未能成功获取项目的GSD值");
                                    })
                        .Request();

            // A failed request and a non-JToken reply both end here with null and an error log
            // entry; the caller gets no exception.
            if (tempJToken == null)
            {
                log.Error("无法获取项目的GSD值");
                log.Debug("获取完成");
                return null;
            }

            // The raw token is passed on as it is; the value A service works on its own clone of
            // it.
            valueJToken = ValueService.GetValue(tempJToken);

            log.Debug("获取完成");

            return valueJToken;
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
