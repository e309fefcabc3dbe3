/*
 * Adds a list of default MQTT variables under one parent. The parent's publish topic is looked up
 * once, and a single placement object built from it is reused for every item. Each item is then
 * passed to the A service with a shared creation time and an order number that counts from 0 in
 * list order. The ids of the items that were added are collected and returned as a JArray. The
 * result is null when the list is missing or empty, when the topic is not found, or when no item
 * was added.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkDefaultMQTTVariableCService", Type = typeof(IDataLinkDefaultMQTTVariableCService))]
    public class DataLinkDefaultMQTTVariableCServiceImpl : IDataLinkDefaultMQTTVariableCService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 控制发现通信组件，CSS模块
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 默认MQTT发布主题帮助类，MQTT模块
        /// </summary>
        [AppResource("DataLinkDefaultMQTTPUBTopicHelper")]
        public IDataLinkDefaultMQTTPUBTopicHelper TopicHelper;

        /// <summary>
        /// 默认MQTT变量服务类A，MQTT模块
        /// </summary>
        [AppResource("DataLinkDefaultMQTTVariableAService")]
        public IDataLinkDefaultMQTTVariableAService VariableService;

        /// <summary>
        /// 添加默认MQTT变量列表，MQTT模块
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JArray AddVariableList(JToken param)
        {
            log.Debug("添加默认MQTT变量列表...");
            JArray variableIdJArray = null;
            string parentId = param.Value<string>("ParentId");
            // The as cast yields null when VariableList is absent or is not an array, and that
            // case is handled like an empty list.
            JArray variableJArray = param["VariableList"] as JArray;
            if (variableJArray != null && variableJArray.Count >= 1)
            {
                JToken topicJToken = TopicHelper.GetTopic(parentId);
                if (topicJToken == null)
                {
                    log.Error("无法获取需要添加默认MQTT变量的默认MQTT发布主题");
                }
                else
                {
                    string blockId = topicJToken.Value<string>("BlockId");
                    string groupId = topicJToken.Value<string>("GroupId");
                    string groupName = topicJToken.Value<string>("GroupName");
                    // Stamped once so that every item of the batch carries the same CreateTime,
                    // which the A service keeps instead of taking its own.
                    string createTime = DateTime.Now.ToString("yyyyMMddHHmmssfff");
                    JToken variableParam = new JObject();
                    variableParam["ParentId"] = parentId;
                    variableParam["MBlockId"] = blockId;
                    variableParam["GroupId"] = groupId;
                    variableParam["GroupName"] = groupName;
                    List<string> variableIdList = new List<string>();
                    int orderNumber = 0;
                    foreach (JToken variableJToken in variableJArray)
                    {
                        // The tokens of the caller's array are written to directly, so the caller
                        // sees CreateTime and OrderNumber on them afterwards.
                        variableJToken["CreateTime"] = createTime;
                        // Order follows list position, not success: for three items where the
                        // second fails, the stored order numbers are 0 and 2.
                        variableJToken["OrderNumber"] = orderNumber++;
                        string variableId = VariableService.AddVariable(variableParam, variableJToken);
                        // Failed items are skipped, so the returned ids do not line up with the
                        // input positions.
                        if (!String.IsNullOrEmpty(variableId))
                        {
                            variableIdList.Add(variableId);
                        }
                    }
                    // A batch in which every item failed returns null rather than an empty array.
                    if (variableIdList.Count > 0)
                    {
                        variableIdJArray = JArray.FromObject(variableIdList);
                    }
                }
            }
            log.Debug("添加完成");
            return variableIdJArray;
        }
    }
}
