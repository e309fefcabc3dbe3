/*
 * Creates and removes MQTT publish topics for a Sytavik MQTT entry through request calls on
 * ServerClient. AddTopicList pairs each incoming topic with the template that has the same
 * OrderNumber and passes both to AddTopic. AddTopic stores the topic record, then a global
 * variable group keyed by the new topic id, then the topic's variables through VariableService.
 * DeleteTopicList fetches the stored topics under a parent id and runs DeleteTopic on each one,
 * which removes the variables, the group and the topic record in that order. Each request's error
 * callback only logs, so a failed add shows up only as a null id from AddTopic.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// Registered by name so other services can inject it; the MQTT service resolves it as
    /// "DataLinkSytavikMQTTPUBTopicService" for the publish topic list.
    /// </summary>
    [AppService(Name = "DataLinkSytavikMQTTPUBTopicService", Type = typeof(IDataLinkSytavikMQTTPUBTopicService))]
    public class DataLinkSytavikMQTTPUBTopicServiceImpl : IDataLinkSytavikMQTTPUBTopicService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Bus client used for every database and global variable call here: each call is built
        /// with CreateRequest(path, payload), given success and error callbacks, and sent with
        /// Request().
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Resolved by name; it receives a topic's variable list only after the topic record and
        /// its group exist.
        /// </summary>
        [AppResource("DataLinkSytavikMQTTVariableService")]
        public IDataLinkSytavikMQTTVariableService VariableService;

        #region MQTT主题列表
        /// <summary>
        /// 添加MQTT主题列表
        /// </summary>
        /// <param name="addTopicListParam">添加MQTT主题列表参数</param>
        /// <param name="topicJArray">MQTT主题列表</param>
        /// <param name="topicTemplateJArray">MQTT主题模板列表</param>
        public void AddTopicList(JToken addTopicListParam, JArray topicJArray, JArray topicTemplateJArray)
        {
            log.Debug("添加MQTT主题列表...");

            // ParentId is the only field read from the list parameter, and it is copied into the
            // per-topic parameter below.
            string parentId = addTopicListParam.Value<string>("ParentId");

            // A null or empty topic list adds nothing and only writes the two log lines.
            if (topicJArray != null && topicJArray.Count > 0)
            {
                JToken addTopicParam = new JObject();
                addTopicParam["ParentId"] = parentId;

                // Topics are added one at a time in array order. AddTopic's returned id is
                // ignored, so a topic that fails does not stop the rest.
                foreach (JToken topicJToken in topicJArray)
                {
                    // 主题配置模板
                    string orderNumber = topicJToken.Value<string>("OrderNumber");
                    // Stays null when no template has the same OrderNumber, and AddTopic then
                    // keeps the topic's own Prefix.
                    JToken topicTemplateJToken = null;
                    if (topicTemplateJArray != null && topicTemplateJArray.Count > 0)
                    {
                        foreach (JToken parmTemplateJToken in topicTemplateJArray)
                        {
                            // Both sides are read as strings, so a numeric 3 and a string "3"
                            // match. The first matching template wins.
                            string parmTemplateOrderNumber = parmTemplateJToken.Value<string>("OrderNumber");
                            if (orderNumber == parmTemplateOrderNumber)
                            {
                                // Cloned so AddTopic gets a copy and not the caller's template
                                // array element.
                                topicTemplateJToken = parmTemplateJToken.DeepClone();
                                break;
                            }
                        }
                    }

                    // Each topic gets its own copy of the parent parameter, so nothing written
                    // into it carries over to the next topic.
                    AddTopic(addTopicParam.DeepClone(), topicJToken, topicTemplateJToken);
                }
            }

            log.Debug("添加完成");
        }
        #endregion

        #region MQTT主题
        /// <summary>
        /// 添加MQTT主题
        /// </summary>
        /// <param name="addTopicParam">添加MQTT主题参数</param>
        /// <param name="topicJToken">MQTT主题</param>
        /// <param name="topicTemplateJToken">MQTT主题模板</param>
        /// <returns></returns>
        public string AddTopic(JToken addTopicParam, JToken topicJToken, JToken topicTemplateJToken)
        {
            log.Debug("添加MQTT发布主题...");

            // 添加MQTT配置主题
            string parentId = addTopicParam.Value<string>("ParentId");
            string prefix = topicJToken.Value<string>("Prefix");
            // Read as an int here but as a string when matching templates. It also drives the
            // generated name and description.
            int orderNumber = topicJToken.Value<int>("OrderNumber");
            JArray variableJArray = topicJToken["VariableList"] as JArray;

            // Example: OrderNumber 3 gives Name "TOPIC3" and Description "MQTT_PUB_TOPIC3". The
            // description is reused as the group name and as ParentGGroupName for the variables.
            string name = "TOPIC" + orderNumber;
            string description = "MQTT_PUB_TOPIC" + orderNumber;

            // A matched template always replaces the topic's Prefix, even with null when the
            // template has no Prefix key.
            if (topicTemplateJToken != null)
            {
                prefix = topicTemplateJToken.Value<string>("Prefix");
            }

            log.Debug("调用数据库模块添加MQTT主题");
            // Set only in the success callback and checked right after Request() returns. A failed
            // request or a non-string reply leaves it null.
            string topicId = null;
            JToken data = new JObject();
            data["ParentId"] = parentId;
            data["Prefix"] = prefix;
            data["Name"] = name;
            data["Description"] = description;
            data["OrderNumber"] = orderNumber;
            ServerClient.CreateRequest("/MQTT/Sytavik/PUB/AddTopic", data)
                .Success((topicIdObject) =>
                {
                    log.Debug("数据库模块成功添加MQTT主题");
                    topicId = topicIdObject as string;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功添加MQTT主题");
                })
            .Request();

            // Without a topic id there is nothing to key the group or the variables on, so the
            // method stops and returns null.
            if (topicId == null)
            {
                log.Error("MQTT主题未添加，不再添加全局变量分组和变量列表");
                return null;
            }

            log.Debug("调用全局变量模块添加MQTT主题的全局变量分组");
            JToken addGroupParam = new JObject();
            // The group is keyed by the topic id, which is how DeleteTopic later finds it through
            // "/CALVOMEX/DeleteGroupByDataId".
            addGroupParam["DataId"] = topicId;
            addGroupParam["Name"] = description;
            addGroupParam["Category"] = "SytavikMQTT";
            addGroupParam["Description"] = "MQTT PUB TOPIC";
            // A failed group add is only logged. The variables below are still added with
            // ParentGGroupId set to the topic id.
            ServerClient.CreateRequest("/CALVOMEX/AddGroup", addGroupParam)
                .Success((_) =>
                {
                    log.Debug("全局变量模块成功添加MQTT主题的全局变量分组");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "全局变量模块未能成功添加MQTT主题的全局变量分组");
                })
            .Request();

            // 添加MQTT配置主题的变量列表
            if (variableJArray != null && variableJArray.Count > 0)
            {
                // The topic id is both the variables' parent and the id of their group, because
                // the group was created with DataId set to this id.
                JToken addVariableListParam = new JObject();
                addVariableListParam["ParentId"] = topicId;
                addVariableListParam["ParentGGroupId"] = topicId;
                addVariableListParam["ParentGGroupName"] = description;
                VariableService.AddVariableList(addVariableListParam, variableJArray);
            }

            log.Debug("添加完成");
            return topicId;
        }
        #endregion

        /// <summary>
        /// 删除MQTT主题列表
        /// </summary>
        /// <param name="param">删除MQTT主题参数</param>
        public void DeleteTopicList(string param)
        {
            log.Debug("删除MQTT主题列表...");

            log.Debug("调用数据模块获取需要删除的MQTT主题列表");
            // Stays null when the lookup fails or the reply is not a JArray, and then nothing is
            // deleted.
            JArray topicJArray = null;
            // param is sent as the lookup key. DataLinkSytavikMQTTServiceImpl.DeleteMQTT passes
            // the MQTT id here.
            ServerClient.CreateRequest("/MQTT/Sytavik/PUB/GetTopicList", param)
                .Success((topicListObject) =>
                {
                    log.Debug("数据模块成功获取需要删除的MQTT主题列表");
                    topicJArray = topicListObject as JArray;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据模块未能成功获取需要删除的MQTT主题列表");
                })
            .Request();

            if (topicJArray != null && topicJArray.Count > 0)
            {
                foreach (JToken topicJToken in topicJArray)
                {
                    // Each item must carry an "Id". A failure while deleting one topic is only
                    // logged, and the loop goes on to the next.
                    DeleteTopic(topicJToken);
                }
            }

            log.Debug("删除完成");
        }

        /// <summary>
        /// 删除MQTT主题
        /// </summary>
        /// <param name="param">删除MQTT主题参数</param>
        public void DeleteTopic(JToken param)
        {
            log.Debug("删除MQTT发布主题...");

            // 删除MQTT配置主题
            string topicId = param.Value<string>("Id");

            // The order is variables, then group, then topic record, so children go before their
            // parent. Each step runs even if the one before failed, because errors are only
            // logged.
            log.Debug("调用数据库模块删除MQTT变量列表");
            ServerClient.CreateRequest("/MQTT/Sytavik/DeleteVariableList", topicId)
                .Success((_) =>
                {
                    log.Debug("数据库模块成功删除MQTT变量列表");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功删除MQTT变量列表");
                })
            .Request();

            log.Debug("调用全局变量模块删除主题的全局变量分组");
            ServerClient.CreateRequest("/CALVOMEX/DeleteGroupByDataId", topicId)
                .Success((_) =>
                {
                    log.Debug("全局变量模块成功删除主题的全局变量分组");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "全局变量模块未能成功删除主题的全局变量分组");
                })
            .Request();

            log.Debug("调用数据库模块删除MQTT主题");
            ServerClient.CreateRequest("/MQTT/Sytavik/PUB/DeleteTopic", topicId)
                .Success((_) =>
                {
                    log.Debug("数据库模块成功删除MQTT主题");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功删除MQTT主题");
                })
            .Request();

            log.Debug("删除完成");
        }
    }
}
