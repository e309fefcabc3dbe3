/*
 * Appends a memory block for a default MQTT publish topic through the memory management module and
 * returns the new block's id.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// 默认MQTT发布主题的内存分配助手的实现
    /// </summary>
    [AppService(Name = "DataLinkDefaultMQTTPUBTopicMemoryHelper", Type = typeof(IDataLinkDefaultMQTTPUBTopicMemoryHelper))]
    public class DataLinkDefaultMQTTPUBTopicMemoryHelperImpl : IDataLinkDefaultMQTTPUBTopicMemoryHelper {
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
        /// Expects TopicId and ParentId in param. Returns the new block id, or null if the request
        /// fails or yields something other than a string.
        /// </summary>
        public string AllocMemory(JToken param) {
            log.Debug("分配默认MQTT发布主题的内存分组...");
            string parentId = param.Value<string>("ParentId");
            string topicId = param.Value<string>("TopicId");
            log.Debug("调用内存管理模块添加默认MQTT主题的内存分组");
            string blockId = null;
            JToken memoryParam = new JObject();
            memoryParam["DataId"] = topicId;
            memoryParam["ParentId"] = parentId;
            // StorageArea and Category, together with DataId, are the keys the topic helper later
            // sends to find this block again by topic id.
            memoryParam["StorageArea"] = "M3";
            memoryParam["Category"] = "MQTTTopic";
            // MinSize and Size are sent as fixed values, the same for every topic.
            memoryParam["MinSize"] = 8;
            memoryParam["Size"] = 24;
            ServerClient.CreateRequest("/TMMM/AppendGroup", memoryParam)
                .Success((blockIdObject) => {
                    log.Debug("内存管理模块成功添加默认MQTT主题的内存分组");
                    blockId = blockIdObject as string;
                }).Error((ex) => {
                    log.Error(ex, "内存管理模块未能成功添加默认MQTT主题的内存分组");
                }).Request();
            log.Debug("分配完成");
            return blockId;
        }
    }
}
