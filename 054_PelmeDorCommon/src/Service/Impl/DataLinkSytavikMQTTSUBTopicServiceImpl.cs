/*
 * Creates and removes MQTT subscribe topics for a Sytavik MQTT entry through request calls on
 * ServerClient. AddTopicList matches each incoming topic to the template with the same OrderNumber
 * and passes both to AddTopic. AddTopic stores only the topic record, with no global variable
 * group or variable list. DeleteTopicList fetches the stored subscribe topics for a parent id and
 * deletes each record by its Id. Error callbacks only log, so a failed add shows only as a null
 * return from AddTopic.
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
    /// Registered under this name. DataLinkSytavikMQTTServiceImpl resolves it by this name for the
    /// subscribe topic list.
    /// </summary>
    [AppService(Name = "DataLinkSytavikMQTTSUBTopicService", Type = typeof(IDataLinkSytavikMQTTSUBTopicService))]
    public class DataLinkSytavikMQTTSUBTopicServiceImpl : IDataLinkSytavikMQTTSUBTopicService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Bus client for the add, lookup and delete requests. Each call sets success and error
        /// callbacks and is then sent with Request().
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        #region 订阅主题列表
        /// <summary>
        /// 添加订阅主题列表
        /// </summary>
        /// <param name="addTopicListParam">添加订阅主题列表参数</param>
        /// <param name="topicJArray">订阅主题列表</param>
        /// <param name="topicTemplateJArray">订阅主题模板列表</param>
        public void AddTopicList(JToken addTopicListParam, JArray topicJArray, JArray topicTemplateJArray)
        {
            log.Debug("添加MQTT主题列表...");

            string parentId = addTopicListParam.Value<string>("ParentId");
            // ParentMBlockId is read here and copied, together with ParentId, into the per-topic
            // parameter.
            string parentMBlockId = addTopicListParam.Value<string>("ParentMBlockId");

            // A null or empty topic list adds nothing.
            if (topicJArray != null && topicJArray.Count > 0)
            {
                JToken addTopicParam = new JObject();
                addTopicParam["ParentId"] = parentId;
                addTopicParam["ParentMBlockId"] = parentMBlockId;

                foreach (JToken topicJToken in topicJArray)
                {
                    // 主题配置模板
                    string orderNumber = topicJToken.Value<string>("OrderNumber");
                    JToken topicTemplateJToken = null;
                    if (topicTemplateJArray != null && topicTemplateJArray.Count > 0)
                    {
                        foreach (JToken parmTemplateJToken in topicTemplateJArray)
                        {
                            // Compared as strings, so a numeric and a string OrderNumber with the
                            // same text match. The first match is taken.
                            string parmTemplateOrderNumber = parmTemplateJToken.Value<string>("OrderNumber");
                            if (orderNumber == parmTemplateOrderNumber)
                            {
                                // Cloned so AddTopic works on a copy and not on the caller's
                                // template array element.
                                topicTemplateJToken = parmTemplateJToken.DeepClone();
                                break;
                            }
                        }
                    }

                    // Each topic gets a fresh copy of the parent parameter. The returned id is not
                    // used, and a failed topic does not stop the loop.
                    AddTopic(addTopicParam.DeepClone(), topicJToken, topicTemplateJToken);
                }
            }

            log.Debug("添加完成");
        }
        #endregion

        #region 订阅主题
        /// <summary>
        /// 添加订阅主题
        /// </summary>
        /// <param name="addTopicParam">添加订阅主题参数</param>
        /// <param name="topicJToken">订阅主题</param>
        /// <param name="topicTemplateJToken">订阅主题模板</param>
        /// <returns></returns>
        public string AddTopic(JToken addTopicParam, JToken topicJToken, JToken topicTemplateJToken)
        {
            log.Debug("添加MQTT订阅主题...");

            // 添加订阅配置主题
            string parentId = addTopicParam.Value<string>("ParentId");
            string prefix = topicJToken.Value<string>("Prefix");
            int orderNumber = topicJToken.Value<int>("OrderNumber");

            // A matched template replaces the Prefix, with null if the template has no Prefix key.
            if (topicTemplateJToken != null)
            {
                prefix = topicTemplateJToken.Value<string>("Prefix");
            }

            log.Debug("调用数据库模块添加MQTT主题");
            // Left null when the add fails or the reply is not a string, and returned as is.
            string topicId = null;
            JToken data = new JObject();
            data["ParentId"] = parentId;
            data["Prefix"] = prefix;
            data["OrderNumber"] = orderNumber;
            ServerClient.CreateRequest("/MQTT/Sytavik/SUB/AddTopic", data)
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

            log.Debug("添加完成");
            return topicId;
        }
        #endregion


        /// <summary>
        /// 删除订阅列表
        /// </summary>
        /// <param name="param">删除订阅参数</param>
        public void DeleteTopicList(string param)
        {
            log.Debug("删除MQTT主题列表...");

            log.Debug("调用数据模块获取需要删除MQTT订阅主题列表");
            JArray topicJArray = null;
            // param is the parent key for the lookup. A failed lookup or a non-array reply leaves
            // topicJArray null, and then nothing is deleted.
            ServerClient.CreateRequest("/MQTT/Sytavik/SUB/GetTopicList", param)
                .Success((topicListObject) =>
                {
                    log.Debug("数据模块成功获取需要删除MQTT订阅主题列表");
                    topicJArray = topicListObject as JArray;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据模块未能成功获取需要删除MQTT订阅主题列表");
                })
            .Request();

            if (topicJArray != null && topicJArray.Count > 0)
            {
                foreach (JToken topicJToken in topicJArray)
                {
                    // Each topic is deleted on its own. Failures are logged and the loop
                    // continues.
                    DeleteTopic(topicJToken);
                }
            }

            log.Debug("删除完成");
        }

        /// <summary>
        /// 删除订阅
        /// </summary>
        /// <param name="param">删除订阅参数</param>
        public void DeleteTopic(JToken param)
        {
            log.Debug("删除MQTT主题...");

            // 删除MQTT配置主题
            string topicId = param.Value<string>("Id");

            log.Debug("调用数据库模块删除MQTT主题");
            ServerClient.CreateRequest("/MQTT/Sytavik/SUB/DeleteTopic", topicId)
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
