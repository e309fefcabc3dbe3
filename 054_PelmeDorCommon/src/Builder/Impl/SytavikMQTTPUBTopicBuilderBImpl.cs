/*
 * Builds the publish topic list for a parent node. GetTopicList fetches the raw topics from the
 * database module through the event server client. GetTopic then copies each topic, fills the
 * numbered placeholders in its Prefix from the caller's ArgumentList, and attaches the variables
 * that the injected variable builder returns for that topic's Id. The two methods share no state
 * beyond the injected services, so GetTopic can also be called on its own with a topic token and
 * an argument list. Empty results at either level become null or a zero Count rather than errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder.Impl
{
    [AppService(Name = "SytavikMQTTPUBTopicBuilderB", Type = typeof(ISytavikMQTTPUBTopicBuilderB))]
    public class SytavikMQTTPUBTopicBuilderBImpl : ISytavikMQTTPUBTopicBuilderB
    {
        [AppResource]
        public IEventServerClient ServerClient = null;
        private static Logger log = LogManager.GetCurrentClassLogger();


        [AppResource("SytavikMQTTPUBTopicVariableBuilderB")]
        public ISytavikMQTTPUBTopicVariableBuilderB VariableBuilder = null;


        /// <summary>
        /// param must carry ParentId and may carry an ArgumentList of strings; the method returns
        /// null instead of an empty array when no topic is built.
        /// </summary>
        public JArray GetTopicList(JToken param)
        {
            log.Debug("获取远拓MQTT发布主题列表...");
            JArray jArray = null;
            string parentId = param.Value<string>("ParentId");

            // An ArgumentList that is missing, is not an array or is empty leaves argumentList
            // null, which makes GetTopic keep every Prefix as stored.
            JArray argumentArray = param["ArgumentList"] as JArray;
            List<string> argumentList = null;
            if (argumentArray != null && argumentArray.Count > 0)
            {
                argumentList = argumentArray.ToObject<List<string>>();
            }


            log.Debug("调用数据库模块获取远拓MQTT发布主题列表");
            JArray topicJArray = null;
            // topicJArray is read right after Request(); if the Error callback runs or the
            // response is not a JArray, it stays null and the method ends with null instead of
            // throwing.
            ServerClient.CreateRequest("/MQTT/Sytavik/PUB/GetTopicList", parentId)
                .Success((topicListObject) =>
                {
                    log.Debug("数据库模块成功获取远拓MQTT发布主题列表");
                    topicJArray = topicListObject as JArray;

                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取远拓MQTT发布主题列表");

                }).Request();

            if (topicJArray != null && topicJArray.Count > 0)
            {
                jArray = new JArray();
                foreach (JToken topicJToken in topicJArray)
                {
                    JToken topicJToken1 = GetTopic(topicJToken, argumentList);
                    if (topicJToken1 != null)
                    {
                        jArray.Add(topicJToken1);
                    }
                }
            }
            

            log.Debug("获取完成");

            if (jArray != null && jArray.Count > 0)
            {
                return jArray;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Works on a deep copy, so the topic token from the database response is left unchanged;
        /// Prefix is read from the original. Example: Prefix "{0}/{1}/data" with arguments
        /// ["meter","42"] becomes "meter/42/data".
        /// </summary>
        public JToken GetTopic(JToken topicJToken, List<string> argumentList)
        {
            log.Debug("获取远拓MQTT变量列表...");

            JToken topicResultJToken = topicJToken.DeepClone();
            
            string id = topicJToken.Value<string>("Id");
            string prefix = topicJToken.Value<string>("Prefix");
            if (prefix != null && prefix.Length > 0 )
            {
                if (argumentList != null && argumentList.Count > 0)
                {
                    // Placeholders are replaced in index order, so text inserted for {0} that
                    // itself contains "{1}" would be replaced again on the next pass.
                    for (int i = 0; i < argumentList.Count; i++)
                    {
                        string argumentParameter = argumentList[i];
                        StringBuilder parameterStrBuilder = new StringBuilder("{");
                        parameterStrBuilder.Append(i.ToString());
                        parameterStrBuilder.Append("}");
                        string parameterStr = parameterStrBuilder.ToString();
                        prefix = prefix.Replace(parameterStr, argumentParameter);
                    }
                    // Prefix is written back only when there are arguments; with none, the copy
                    // keeps the stored Prefix, placeholders included.
                    topicResultJToken["Prefix"] = prefix;
                }
            }

            // A null or empty variable list gives Count 0 and no VariableList key, so consumers
            // must check Count before reading VariableList.
            JArray variableArrayList = VariableBuilder.GetVariableList(id);
            if(variableArrayList!=null && variableArrayList.Count > 0)
            {
                int count = variableArrayList.Count;
                topicResultJToken["Count"] = count;
                topicResultJToken["VariableList"] = variableArrayList;
            }
            else
            {
                topicResultJToken["Count"] = 0;
            }
            log.Debug("获取完成");
            return topicResultJToken;
        }
    }
}
