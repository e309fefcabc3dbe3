/*
 * Creates and removes MQTT system topics for a Sytavik MQTT entry through request calls on
 * ServerClient. AddTopicList pairs each incoming topic with the template that has the same
 * OrderNumber. AddTopic then stores the topic record, a global variable group keyed by the new
 * topic id, and the topic's variables, passing the matched template's own VariableList on to
 * VariableService. DeleteTopicList fetches the stored system topics for a parent id, and
 * DeleteTopic removes the variables, the group and the record of each one in that order. Error
 * callbacks only log, so a failed add shows only as a null id from AddTopic.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkSytavikMQTTSystemTopicService", Type = typeof(IDataLinkSytavikMQTTSystemTopicService))]
    public class DataLinkSytavikMQTTSystemTopicServiceImpl : IDataLinkSytavikMQTTSystemTopicService
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Bus client for the topic, group and variable requests. Each call sets success and error
		/// callbacks and is sent with Request().
		/// </summary>
		[AppResource]
		public IEventServerClient ServerClient;

        /// <summary>
        /// Resolved by name. It receives each topic's variables together with the matching template
        /// variables.
        /// </summary>
        [AppResource("DataLinkSytavikMQTTSystemVariableService")]
        public IDataLinkSytavikMQTTSystemVariableService VariableService;

        #region 系统主题列表
        /// <summary>
        /// 添加系统主题列表
        /// </summary>
        /// <param name="addTopicListParam">添加系统主题列表参数</param>
        /// <param name="topicJArray">系统主题列表</param>
        /// <param name="topicTemplateJArray">系统主题模板列表</param>
        public void AddTopicList(JToken addTopicListParam, JArray topicJArray, JArray topicTemplateJArray)
        {
            log.Debug("添加MQTT主题列表...");

            // Only ParentId is taken from the list parameter.
            string parentId = addTopicListParam.Value<string>("ParentId");

            // A null or empty topic list adds nothing.
            if (topicJArray != null && topicJArray.Count > 0)
            {
                JToken addTopicParam = new JObject();
                addTopicParam["ParentId"] = parentId;

                foreach (JToken topicJToken in topicJArray)
                {
                    // 主题配置模板
                    string orderNumber = topicJToken.Value<string>("OrderNumber");
                    // Null when no template matches. The topic then keeps its own Prefix and gets
                    // no variable templates.
                    JToken topicTemplateJToken = null;
                    if (topicTemplateJArray != null && topicTemplateJArray.Count > 0)
                    {
                        foreach (JToken parmTemplateJToken in topicTemplateJArray)
                        {
                            // Compared as strings, so a numeric 5 and a string "5" match. The
                            // first match wins.
                            string parmTemplateOrderNumber = parmTemplateJToken.Value<string>("OrderNumber");
                            if (orderNumber == parmTemplateOrderNumber)
                            {
                                // Cloned so AddTopic and the variable service get a copy and not
                                // the caller's template array element.
                                topicTemplateJToken = parmTemplateJToken.DeepClone();
                                break;
                            }
                        }
                    }

                    // Each topic gets its own copy of the parent parameter. The returned id is
                    // ignored, so one failed topic does not stop the loop.
                    AddTopic(addTopicParam.DeepClone(), topicJToken, topicTemplateJToken);
                }
            }

            log.Debug("添加完成");
        }
        #endregion

        #region 系统主题
        /// <summary>
        /// 添加系统主题
        /// </summary>
        /// <param name="addTopicParam">添加系统主题参数</param>
        /// <param name="topicJToken">系统主题</param>
        /// <param name="topicTemplateJToken">系统主题模板</param>
        /// <returns></returns>
        public string AddTopic(JToken addTopicParam, JToken topicJToken, JToken topicTemplateJToken)
        {
            log.Debug("添加MQTT发布主题...");

            // 添加系统配置主题
            string parentId = addTopicParam.Value<string>("ParentId");
            string prefix = topicJToken.Value<string>("Prefix");
            int orderNumber = topicJToken.Value<int>("OrderNumber");
            JArray variableJArray = topicJToken["VariableList"] as JArray;

            // Example: OrderNumber 2 gives Name "TOPIC2" and Description "MQTT_SYSTEM_TOPIC2". The
            // description also names the group and is passed as ParentGGroupName.
            string name = "TOPIC" + orderNumber;
            string description = "MQTT_SYSTEM_TOPIC" + orderNumber;

            // A matched template always replaces the Prefix, with null when the template has no
            // Prefix key.
            if (topicTemplateJToken != null)
            {
                prefix = topicTemplateJToken.Value<string>("Prefix");
            }

            log.Debug("调用数据库模块添加MQTT主题");
            // Set during the synchronous request, and stays null on failure; the group and
            // variables are then not added.
            string topicId = null;
            JToken data = new JObject();
            data["ParentId"] = parentId;
            data["Prefix"] = prefix;
            data["Name"] = name;
            data["Description"] = description;
            data["OrderNumber"] = orderNumber;
            ServerClient.CreateRequest("/MQTT/Sytavik/System/AddTopic", data)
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

            // Without a topic id there is no key for the group or the variables, so the method
            // returns null. AddTopicList does not check this value.
            if (topicId == null)
            {
                return null;
            }

            log.Debug("调用全局变量模块添加MQTT主题的全局变量分组");
            JToken addGroupParam = new JObject();
            // The group is keyed by the topic id so DeleteTopic can remove it by that id. Its
            // category, "SytavikMQTTSystem", keeps it apart from the publish topic groups.
            addGroupParam["DataId"] = topicId;
            addGroupParam["Name"] = description;
            addGroupParam["Category"] = "SytavikMQTTSystem";
            addGroupParam["Description"] = "MQTT System TOPIC";
            // A failed group add is only logged. The variables below are still added under the
            // topic id.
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

            // 添加系统配置主题的变量列表
            if (variableJArray != null && variableJArray.Count > 0)
            {
                // The topic id is both the variables' parent and their group id, because the
                // group's DataId is this topic id.
                JToken addVariableListParam = new JObject();
                addVariableListParam["ParentId"] = topicId;
                addVariableListParam["ParentGGroupId"] = topicId;
                addVariableListParam["ParentGGroupName"] = description;
                // Variable templates come only from a matched topic template. Otherwise null is
                // passed, or also null if the template's VariableList is not an array.
                JArray variableTemplateJArray = null;
                if (topicTemplateJToken != null)
                {
                    variableTemplateJArray = topicTemplateJToken["VariableList"] as JArray;
                }
                VariableService.AddVariableList(addVariableListParam, variableJArray, variableTemplateJArray);
            }

            log.Debug("添加完成");
            return topicId;
        }
        #endregion

        /// <summary>
        /// 删除系统主题列表
        /// </summary>
        /// <param name="param">删除系统主题参数</param>
        public void DeleteTopicList(string param)
        {
            log.Debug("删除MQTT主题列表...");

            log.Debug("调用数据模块获取需要删除的MQTT主题列表");
            // Stays null if the lookup fails or the reply is not a JArray, and then nothing is
            // deleted.
            JArray topicJArray = null;
            // param is the parent key. DataLinkSytavikMQTTServiceImpl.DeleteMQTT passes the MQTT
            // id.
            ServerClient.CreateRequest("/MQTT/Sytavik/System/GetTopicList", param)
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
                    // Each item needs an "Id". A failure in one topic is logged and the loop
                    // carries on.
                    DeleteTopic(topicJToken);
                }
            }

            log.Debug("删除完成");
        }

        /// <summary>
        /// 删除系统主题
        /// </summary>
        /// <param name="param">删除系统主题参数</param>
        public void DeleteTopic(JToken param)
        {
            log.Debug("删除MQTT发布主题...");

            // 删除MQTT系统主题
            string topicId = param.Value<string>("Id");

            // The order is system variables, then group, then topic record, so children go before
            // the parent. Each step still runs when an earlier one fails, because errors are only
            // logged.
            log.Debug("调用数据库模块删除星桥MQTT系统变量列表");
            ServerClient.CreateRequest("/MQTT/Sytavik/System/DeleteVariableList", topicId)
                .Success((_) =>
                {
                    log.Debug("数据库模块成功删除星桥MQTT系统变量列表");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功删除星桥MQTT系统变量列表");
                })
            .Request();

            log.Debug("调用全局变量模块删除星桥MQTT系统主题的全局变量分组");
            ServerClient.CreateRequest("/CALVOMEX/DeleteGroupByDataId", topicId)
                .Success((_) =>
                {
                    log.Debug("全局变量模块成功删除星桥MQTT系统主题的全局变量分组");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "全局变量模块未能成功删除星桥MQTT系统主题的全局变量分组");
                })
            .Request();

            log.Debug("调用数据库模块删除MQTT主题");
            ServerClient.CreateRequest("/MQTT/Sytavik/System/DeleteTopic", topicId)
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
