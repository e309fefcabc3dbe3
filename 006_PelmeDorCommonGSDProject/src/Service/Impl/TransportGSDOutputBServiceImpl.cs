/*
 * Fetches a parent's GSD output record from /Project/GSD/GetOutputByParentId. When one arrives, it
 * is replaced with the copy from OutputService.GetOutput that carries the Output length.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl {
    /// <summary>
    /// 项目的GSD输出业务接口实现
    /// </summary>
    [AppService(
        Name = "Project.TransportGSDOutputBService",
        Type = typeof(ITransportGSDOutputBService))]
    public class TransportGSDOutputBServiceImpl : ITransportGSDOutputBService {
        /// <summary>
        /// 日志工具
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 项目的GSD输出基础业务接口
        /// </summary>
        [AppResource("Project.TransportGSDOutputAService")]
        public ITransportGSDOutputAService OutputService;

        public JToken GetOutputByParentId(string param) {
            log.Debug("获取项目的GSD输出...");
            JToken outputJToken = null;
            log.Debug("调用数据库模块获取项目的GSD输出");
            ServerClient
                .CreateRequest("/Project/GSD/GetOutputByParentId", param)
                .Success(delegate (object outputObject) {
                    log.Debug("数据库模块成功获取项目的GSD输出");
                    // A reply that is not a JToken becomes null and skips enrichment.
                    outputJToken = outputObject as JToken;
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD输出");
                })
                .Request();
            if (outputJToken != null) {
                // The variable is reassigned to the clone, so the returned token is not the object
                // the callback delivered.
                outputJToken = OutputService.GetOutput(outputJToken);
            }
            log.Debug("获取完成");
            // Null means no output record was received.
            return outputJToken;
        }
    }
}
