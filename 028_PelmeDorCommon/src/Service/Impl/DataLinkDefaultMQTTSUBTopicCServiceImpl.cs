/*
 * Exposes adding and deleting of default MQTT subscribe topic lists as one service. It passes adds
 * unchanged to the topic A service and deletes unchanged to the topic B service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// 默认MQTT订阅主题的清理服务的实现
    /// </summary>
    [AppService(Name = "DataLinkDefaultMQTTSUBTopicCService", Type = typeof(IDataLinkDefaultMQTTSUBTopicCService))]
    public class DataLinkDefaultMQTTSUBTopicCServiceImpl : IDataLinkDefaultMQTTSUBTopicCService {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 默认MQTT订阅主题添加服务
        /// </summary>
        [AppResource("DataLinkDefaultMQTTSUBTopicAService")]
        public IDataLinkDefaultMQTTSUBTopicAService TopicAService;
        /// <summary>
        /// 默认MQTT订阅主题拆分服务
        /// </summary>
        [AppResource("DataLinkDefaultMQTTSUBTopicBService")]
        public IDataLinkDefaultMQTTSUBTopicBService TopicBService;
        /// <summary>
        /// Arguments pass through unchanged, so null or empty topic lists and template matching are
        /// handled by the A service.
        /// </summary>
        public void AddTopicList(JToken addTopicListParam, JArray topicJArray, JArray topicTemplateJArray) {
            TopicAService.AddTopicList(addTopicListParam, topicJArray, topicTemplateJArray);
        }
        /// <summary>
        /// The B service deletes the whole list in one database request keyed by param.
        /// </summary>
        public void DeleteTopicList(string param) {
            TopicBService.DeleteTopicList(param);
        }
    }
}
