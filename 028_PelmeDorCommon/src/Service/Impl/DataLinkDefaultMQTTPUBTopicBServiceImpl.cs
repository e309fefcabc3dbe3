/*
 * Builds and tears down lists of default MQTT publish topics. AddTopicList pairs each incoming
 * topic with the first template whose OrderNumber matches and copies the template's Url onto the
 * topic. It then hands the topic to the topic A service, which does the creation. DeleteTopicList
 * fetches the stored topics for a key. It deletes each one by removing its variables, then its
 * CALVOMEX group, then the topic record itself.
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
    /// 默认MQTT发布主题的拆分服务的实现
    /// </summary>
    [AppService(Name = "DataLinkDefaultMQTTPUBTopicBService", Type = typeof(IDataLinkDefaultMQTTPUBTopicBService))]
    public class DataLinkDefaultMQTTPUBTopicBServiceImpl : IDataLinkDefaultMQTTPUBTopicBService {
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
        /// 默认MQTT发布主题添加服务
        /// </summary>
        [AppResource("DataLinkDefaultMQTTPUBTopicAService")]
        public IDataLinkDefaultMQTTPUBTopicAService TopicService;
        /// <summary>
        /// 全局变量清理助手
        /// </summary>
        [AppResource("DataLinkDefaultMQTTPUBTopicCALVOMEXReleaser")]
        public IDataLinkDefaultMQTTPUBTopicCALVOMEXReleaser CALVOMEXReleaser;
        /// <summary>
        /// 默认MQTT变量数据拆分服务
        /// </summary>
        [AppResource("DataLinkDefaultMQTTVariableIService")]
        public IDataLinkDefaultMQTTVariableIService VariableService;

        public void AddTopicList(JToken addTopicListParam, JArray topicJArray, JArray topicTemplateJArray) {
            log.Debug("添加默认MQTT发布主题列表...");
            do {
                if (topicJArray == null) {
                    break;
                }
                if (topicJArray.Count < 1) {
                    break;
                }
                foreach (var topicJToken in topicJArray) {
                    // OrderNumber is compared as a string, so a numeric 1 and a textual "1" both
                    // read as "1". A topic and a template that both lack it compare equal as null.
                    var orderNumber = topicJToken.Value<string>("OrderNumber");
                    JToken topicTemplateJToken = null;
                    if (topicTemplateJArray != null) {
                        if (topicTemplateJArray.Count > 0) {
                            foreach (var tItemLT in topicTemplateJArray) {
                                var itemOrderNumger = tItemLT.Value<string>("OrderNumber");
                                if (orderNumber == itemOrderNumger) {
                                    // Only the first matching template is used; a topic with no
                                    // match gets a null template and keeps its own Url.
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

        public string AddTopic(JToken addTopicParam, JToken topicJToken, JToken topicTemplateJToken) {
            log.Debug("添加默认MQTT发布主题...");
            string topicId = null;
            // A null topic skips creation and returns null.
            if (topicJToken != null) {
                if (topicTemplateJToken != null) {
                    var templateUrl = topicTemplateJToken.Value<string>("Url");
                    // This writes into the caller's topic token, so the list item passed to
                    // AddTopicList carries the template Url afterwards.
                    topicJToken["Url"] = templateUrl;
                }
                topicId = TopicService.AddTopic(addTopicParam, topicJToken);
            }
            log.Debug("添加完成");
            return topicId;
        }

        public void DeleteTopicList(string param) {
            log.Debug("删除默认MQTT发布主题列表...");
            log.Debug("调用数据模块获取需要删除的默认MQTT发布主题列表");
            JArray topicJArray = null;
            // param is sent unchanged as the key of the list lookup; if the lookup fails or
            // returns something other than an array, nothing is deleted.
            ServerClient.CreateRequest("/MQTT/Default/PUB/GetTopicList", param)
                .Success((topicListObject) => {
                    log.Debug("数据模块成功获取需要删除的默认MQTT发布主题列表");
                    topicJArray = topicListObject as JArray;
                }).Error((ex) => {
                    log.Error(ex, "数据模块未能成功获取需要删除的默认MQTT发布主题列表");
                }).Request();
            do {
                if (topicJArray == null) {
                    break;
                }
                if (topicJArray.Count < 1) {
                    break;
                }
                // Each item must carry an Id field, which DeleteTopic reads.
                foreach (var topicItemJToken in topicJArray) {
                    DeleteTopic(topicItemJToken);
                }
            } while (false);
            log.Debug("删除完成");
        }

        public void DeleteTopic(JToken param) {
            log.Debug("删除默认MQTT发布主题...");
            string topicId = param.Value<string>("Id");
            // Dependents go first: variables, then the CALVOMEX group keyed by the topic id, then
            // the topic record. Neither of the first two calls returns a result, so nothing is
            // checked before the record is deleted.
            VariableService.DeleteVariableList(topicId);
            CALVOMEXReleaser.DeleteGroupByDataId(topicId);
            log.Debug("调用数据库模块删除默认MQTT发布主题");
            ServerClient.CreateRequest("/MQTT/Default/PUB/DeleteTopic", topicId)
                .Success((_) => {
                    log.Debug("数据库模块成功删除默认MQTT发布主题");
                }).Error((ex) => {
                    log.Error(ex, "数据库模块未能成功删除默认MQTT发布主题");
                }).Request();
            log.Debug("删除完成");
        }
    }
}
