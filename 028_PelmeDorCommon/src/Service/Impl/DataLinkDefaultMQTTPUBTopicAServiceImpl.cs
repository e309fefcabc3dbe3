/*
 * Creates one default MQTT publish topic along with the records tied to it. AddTopic asks the
 * database module for a new topic id. It then has the memory helper append a block under that
 * topic, has the CALVOMEX helper add a group keyed by the topic id, and passes any variables to
 * the variable service with the new block and group ids. Each step needs an id produced by an
 * earlier step, so a missing topic id or block id stops the chain there.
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
    /// 默认MQTT发布主题的组装服务的实现
    /// </summary>
    [AppService(Name = "DataLinkDefaultMQTTPUBTopicAService", Type = typeof(IDataLinkDefaultMQTTPUBTopicAService))]
    public class DataLinkDefaultMQTTPUBTopicAServiceImpl : IDataLinkDefaultMQTTPUBTopicAService {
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
        /// 内存分配助手
        /// </summary>
        [AppResource("DataLinkDefaultMQTTPUBTopicMemoryHelper")]
        public IDataLinkDefaultMQTTPUBTopicMemoryHelper MemoryHelper;
        /// <summary>
        /// 全局变量助手
        /// </summary>
        [AppResource("DataLinkDefaultMQTTPUBTopicCALVOMEXHelper")]
        public IDataLinkDefaultMQTTPUBTopicCALVOMEXHelper CALVOMEXHelper;
        /// <summary>
        /// 默认MQTT变量数据组装服务
        /// </summary>
        [AppResource("DataLinkDefaultMQTTVariableDService")]
        public IDataLinkDefaultMQTTVariableDService VariableService;

        /// <summary>
        /// Reads ParentId and MBlockId from addTopicParam, and Url, QoS, OrderNumber and
        /// VariableList from topicJToken. Returns the topic id, or null when the database add did
        /// not yield one.
        /// </summary>
        public string AddTopic(JToken addTopicParam, JToken topicJToken) {
            log.Debug("添加默认MQTT发布主题...");
            string topicId = null;
            string parentId = addTopicParam.Value<string>("ParentId");
            string mBlockId = addTopicParam.Value<string>("MBlockId");
            string url = topicJToken.Value<string>("Url");
            string qoS = topicJToken.Value<string>("QoS");
            int orderNumber = topicJToken.Value<int>("OrderNumber");
            JArray variableJArray = topicJToken["VariableList"] as JArray;
            // Name and description come only from the order number: OrderNumber 3 gives
            // MQTT_PUB_TOPIC3 and MQTT PUB TOPIC 3. The same name is reused as the CALVOMEX group
            // name and the variable group name.
            string name = "MQTT_PUB_TOPIC" + orderNumber.ToString();
            string description = "MQTT PUB TOPIC " + orderNumber.ToString();
            log.Debug("调用数据库模块添加默认MQTT发布主题");
            JToken topicParam = new JObject();
            topicParam["ParentId"] = parentId;
            topicParam["Name"] = name;
            topicParam["Url"] = url;
            topicParam["QoS"] = qoS;
            topicParam["OrderNumber"] = orderNumber;
            topicParam["Description"] = description;
            ServerClient.CreateRequest("/MQTT/Default/PUB/AddTopic", topicParam)
                .Success((topicIdObject) => {
                    log.Debug("数据库模块成功添加默认MQTT发布主题");
                    // A result that is not a string leaves topicId null, which the check below
                    // treats as failure.
                    topicId = topicIdObject as string;
                }).Error((ex) => {
                    log.Error(ex, "数据库模块未能成功添加默认MQTT发布主题");
                }).Request();
            // The do/while(false) runs once; each break skips the remaining steps and falls
            // through to the return.
            do {
                if (string.IsNullOrEmpty(topicId)) {
                    log.Error("无法添加默认MQTT发布主题");
                    break;
                }
                log.Debug("添加默认MQTT发布主题的内存分组");
                JToken memoryParam = new JObject();
                memoryParam["TopicId"] = topicId;
                // The new memory block is placed under MBlockId from the caller, not under the
                // topic's ParentId.
                memoryParam["ParentId"] = mBlockId;
                string memoryBlockId = MemoryHelper.AllocMemory(memoryParam);
                if (string.IsNullOrEmpty(memoryBlockId)) {
                    log.Error("无法添加默认MQTT发布主题的内存分组");
                    break;
                }
                log.Debug("添加默认MQTT发布主题的全局变量分组");
                JToken calvoMexParam = new JObject();
                calvoMexParam["DataId"] = topicId;
                calvoMexParam["Name"] = name;
                calvoMexParam["Description"] = description;
                // AddGroup returns nothing, so its outcome is not checked and variables are still
                // added after it.
                CALVOMEXHelper.AddGroup(calvoMexParam);
                if (variableJArray == null) {
                    break;
                }
                if (variableJArray.Count < 1) {
                    break;
                }
                JToken variableParam = new JObject();
                variableParam["ParentId"] = topicId;
                variableParam["MBlockId"] = memoryBlockId;
                // GroupId is the topic id, matching the DataId the CALVOMEX group was created
                // with.
                variableParam["GroupId"] = topicId;
                variableParam["GroupName"] = name;
                VariableService.AddVariableList(variableParam, variableJArray);
            } while (false);
            log.Debug("添加完成");
            // Once the database add succeeds, this id is returned even if a later step stopped the
            // chain.
            return topicId;
        }
    }
}
