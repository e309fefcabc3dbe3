/*
 * Deletes default MQTT subscribe topics in a single request to the database module.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// 默认MQTT订阅主题的拆分服务的实现
    /// </summary>
    [AppService(Name = "DataLinkDefaultMQTTSUBTopicBService", Type = typeof(IDataLinkDefaultMQTTSUBTopicBService))]
    public class DataLinkDefaultMQTTSUBTopicBServiceImpl : IDataLinkDefaultMQTTSUBTopicBService {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 切片客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// param goes to the database module unchanged. Unlike the publish path, no per-topic
        /// variables or groups are removed first, and failure is only logged.
        /// </summary>
        public void DeleteTopicList(string param) {
            log.Debug("删除默认MQTT订阅主题列表...");
            log.Debug("调用数据库模块删除默认MQTT订阅主题列表");
            ServerClient.CreateRequest("/MQTT/Default/SUB/DeleteTopicList", param)
                .Success((_) => {
                    log.Debug("数据库模块成功删除默认MQTT订阅主题列表");
                }).Error((ex) => {
                    log.Error(ex, "数据库模块未能成功删除默认MQTT订阅主题列表");
                }).Request();
            log.Debug("删除完成");
        }
    }
}
