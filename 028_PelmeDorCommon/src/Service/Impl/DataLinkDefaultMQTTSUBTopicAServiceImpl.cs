/*
 * Creates default MQTT subscribe topics in the database module. AddTopicList matches each topic to
 * the first template with the same OrderNumber and passes both to AddTopic. AddTopic takes the
 * template's Url when one is found and sends ParentId, Url, QoS and OrderNumber to the database.
 * Unlike the publish path, no memory block, CALVOMEX group or variables are created.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// 默认MQTT订阅主题的组装服务的实现
    /// </summary>
    [AppService(Name = "DataLinkDefaultMQTTSUBTopicAService", Type = typeof(IDataLinkDefaultMQTTSUBTopicAService))]
    public class DataLinkDefaultMQTTSUBTopicAServiceImpl : IDataLinkDefaultMQTTSUBTopicAService {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 切片客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        public void AddTopicList(JToken addTopicListParam, JArray topicJArray, JArray topicTemplateJArray) {
            log.Debug("添加默认MQTT订阅主题列表...");
            // The do/while(false) lets a null or empty topic list skip straight to the final log.
            do {
                if (topicJArray == null) {
                    break;
                }
                if (topicJArray.Count < 1) {
                    break;
                }
                foreach (var topicJToken in topicJArray) {
                    JToken topicTemplateJToken = null;
                    if (topicTemplateJArray != null) {
                        if (topicTemplateJArray.Count > 0) {
                            // OrderNumber is compared as a string; a topic and a template that
                            // both lack it match as null.
                            var orderNumber = topicJToken.Value<string>("OrderNumber");
                            foreach (var tItemLT in topicTemplateJArray) {
                                var itemOrderNumger = tItemLT.Value<string>("OrderNumber");
                                if (orderNumber == itemOrderNumger) {
                                    topicTemplateJToken = tItemLT.DeepClone();
                                    break;
                                }
                            }
                        }
                    }
                    AddTopic(addTopicListParam, topicJToken, topicTemplateJToken);
                }
            } while (false);
            log.Debug("添加完成");
        }

        /// <summary>
        /// topicTemplateJToken may be null, but addTopicParam and topicJToken are read without a
        /// null check.
        /// </summary>
        public string AddTopic(JToken addTopicParam, JToken topicJToken, JToken topicTemplateJToken) {
            log.Debug("添加默认MQTT订阅主题...");
            string parentId = addTopicParam.Value<string>("ParentId");
            string url = topicJToken.Value<string>("Url");
            string qoS = topicJToken.Value<string>("QoS");
            int orderNumber = topicJToken.Value<int>("OrderNumber");
            if (topicTemplateJToken != null) {
                // A template Url replaces the topic's own, even when the template has no Url,
                // which leaves url null.
                url = topicTemplateJToken.Value<string>("Url");
            }
            log.Debug("调用数据库模块添加默认MQTT订阅主题");
            string topicId = null;
            JToken topicParam = new JObject();
            topicParam["ParentId"] = parentId;
            topicParam["Url"] = url;
            topicParam["QoS"] = qoS;
            topicParam["OrderNumber"] = orderNumber;
            ServerClient.CreateRequest("/MQTT/Default/SUB/AddTopic", topicParam)
                .Success((topicIdObject) => {
                    log.Debug("数据库模块成功添加默认MQTT订阅主题");
                    // topicId is null when the add fails or the result is not a string;
                    // AddTopicList ignores the returned id.
                    topicId = topicIdObject as string;
                }).Error((ex) => {
                    log.Error(ex, "数据库模块未能成功添加默认MQTT订阅主题");
                }).Request();
            log.Debug("添加完成");
            return topicId;
        }
    }
}
