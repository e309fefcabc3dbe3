/*
 * Fetches a parent's GSD input record from /Project/GSD/GetInputByParentId. When one arrives, it
 * is replaced with the copy from InputService.GetInput that carries the Input length.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl {
    /// <summary>
    /// 项目的GSD输入业务接口实现
    /// </summary>
    [AppService(
        Name = "Project.TransportGSDInputBService",
        Type = typeof(ITransportGSDInputBService))]
    public class TransportGSDInputBServiceImpl : ITransportGSDInputBService {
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
        /// 项目的GSD输入基础业务接口
        /// </summary>
        [AppResource("Project.TransportGSDInputAService")]
        public ITransportGSDInputAService InputService;

        public JToken GetInputByParentId(string param) {
            log.Debug("获取项目的GSD输入...");
            JToken inputJToken = null;
            log.Debug("调用数据库模块获取项目的GSD输入");
            ServerClient
                .CreateRequest("/Project/GSD/GetInputByParentId", param)
                .Success(delegate (object inputObject) {
                    log.Debug("数据库模块成功获取项目的GSD输入");
                    // A reply that is not a JToken becomes null and skips enrichment.
                    inputJToken = inputObject as JToken;
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD输入");
                })
                .Request();
            if (inputJToken != null) {
                // The variable is reassigned to the clone, so the returned token is not the object
                // the callback delivered.
                inputJToken = InputService.GetInput(inputJToken);
            }
            log.Debug("获取完成");
            // Null means no input record was received.
            return inputJToken;
        }
    }
}
