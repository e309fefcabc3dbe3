/*
 * Looks up a stored default MQTT publish topic and its memory block, and returns the ids a caller
 * needs to work with that topic. GetTopic first reads the topic record to get its name. It then
 * asks the memory module for the block keyed by the topic id. It builds the result only when both
 * lookups yield something.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// 默认MQTT发布主题的助手的实现
    /// </summary>
    [AppService(Name = "DataLinkDefaultMQTTPUBTopicHelper", Type = typeof(IDataLinkDefaultMQTTPUBTopicHelper))]
    public class DataLinkDefaultMQTTPUBTopicHelperImpl : IDataLinkDefaultMQTTPUBTopicHelper {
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
        /// param is the topic id. The result holds TopicId, BlockId, GroupId and GroupName, or is
        /// null if either lookup fails.
        /// </summary>
        public JToken GetTopic(string param) {
            log.Debug("获取默认MQTT发布主题...");
            JToken result = null;
            log.Debug("调用数据库模块获取默认MQTT发布主题");
            JToken topicJToken1 = null;
            ServerClient.CreateRequest("/MQTT/Default/PUB/GetTopic", param)
                .Success((topicObject1) => {
                    log.Debug("数据库模块成功获取默认MQTT发布主题");
                    topicJToken1 = topicObject1 as JToken;
                }).Error((ex) => {
                    log.Error(ex, "数据库模块未能成功获取默认MQTT发布主题");
                }).Request();
            do {
                if (topicJToken1 == null) {
                    log.Error("无法获取默认MQTT发布主题");
                    break;
                }
                string topicName = topicJToken1.Value<string>("Name");
                log.Debug("调用内存管理模块获取默认MQTT发布主题的内存分组");
                JToken blockJToken = null;
                JToken memoryParam = new JObject();
                memoryParam["DataId"] = param;
                // StorageArea and Category match those AllocMemory sends when appending the block,
                // together with the topic id as DataId.
                memoryParam["StorageArea"] = "M3";
                memoryParam["Category"] = "MQTTTopic";
                ServerClient.CreateRequest("/TMMM/GetGroupByKey", memoryParam)
                    .Success((blockObject) => {
                        log.Debug("内存管理模块成功获取默认MQTT发布主题的内存分组");
                        blockJToken = blockObject as JToken;
                    }).Error((ex) => {
                        log.Error(ex, "内存管理模块未能成功获取默认MQTT发布主题的内存分组");
                    }).Request();
                if (blockJToken == null) {
                    log.Error("无法获取默认MQTT发布主题的内存分组");
                    break;
                }
                string memoryBlockId = blockJToken.Value<string>("Id");
                result = new JObject();
                result["TopicId"] = param;
                result["BlockId"] = memoryBlockId;
                // GroupId is the topic id and GroupName the topic name, the same pair the topic A
                // service uses when it adds the CALVOMEX group and the variables.
                result["GroupId"] = param;
                result["GroupName"] = topicName;
            } while (false);
            log.Debug("获取完成");
            return result;
        }
    }
}
