/*
 * Builds the subscribe topic list for a parent node the same way the publish topic builder does.
 * GetTopicList fetches the raw subscribe topics through the event server client, and GetTopic
 * copies each one, fills Prefix placeholders from the ArgumentList and attaches its variables with
 * a Count. The subscribe variable builder registered under the injected name throws when a
 * subscribe topic cannot be fetched. Nothing here catches that, so one such topic ends the whole
 * GetTopicList call.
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
    [AppService(Name = "SytavikMQTTSUBTopicBuilderB", Type = typeof(ISytavikMQTTSUBTopicBuilderB))]
    public class SytavikMQTTSUBTopicBuilderBImpl : ISytavikMQTTSUBTopicBuilderB
    {
        [AppResource]
        public IEventServerClient ServerClient = null;
        [AppResource("SytavikMQTTSUBTopicVariableBuilderB")]
        public ISytavikMQTTSUBTopicVariableBuilderB VariableBuilder = null;
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// param must carry ParentId and may carry ArgumentList; returns null instead of an empty
        /// array when no topic is built.
        /// </summary>
        public JArray GetTopicList(JToken param)
        {
            log.Debug("获取远拓MQTT订阅主题列表...");
            JArray jArray = null;
            string parentId = param.Value<string>("ParentId");

            // A missing, non-array or empty ArgumentList leaves argumentList null, so prefixes
            // keep their stored placeholders.
            JArray argumentArray = param["ArgumentList"] as JArray;
            List<string> argumentList = null;
            if (argumentArray != null && argumentArray.Count > 0)
            {
                argumentList = argumentArray.ToObject<List<string>>();
            }

            log.Debug("调用数据库模块获取远拓MQTT订阅主题列表");
            JArray topicJArray = null;
            // topicJArray is checked right after Request(); an Error callback or a non-array
            // response leaves it null, and the method then returns null.
            ServerClient.CreateRequest("/MQTT/Sytavik/SUB/GetTopicList", parentId)
                .Success((topicListObject) =>
                {
                    log.Debug("数据库模块成功获取远拓MQTT订阅主题列表");
                    topicJArray = topicListObject as JArray;

                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取远拓MQTT订阅主题列表");

                }).Request();

            if (topicJArray != null && topicJArray.Count > 0)
            {
                jArray = new JArray();
                foreach (JToken topicJToken in topicJArray)
                {
                    JToken topicJToken1 = GetTopic(topicJToken,argumentList);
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
        /// Edits a deep copy, so the token in the response array is not changed. Example: Prefix
        /// "{0}/{1}/cmd" with arguments ["meter","42"] becomes "meter/42/cmd". Replacements run in
        /// index order, so an inserted value containing a later placeholder is replaced again.
        /// </summary>
        public JToken GetTopic(JToken topicJToken,List<string> argumentList)
        {
            log.Debug("获取远拓MQTT订阅主题...");
            JToken topicResultJToken = topicJToken.DeepClone();
            string prefix = topicJToken.Value<string>("Prefix");
            if (prefix != null && prefix.Length > 0)
            {
                if (argumentList != null && argumentList.Count > 0)
                {
                    for (int i = 0; i < argumentList.Count; i++)
                    {
                        string argumentParameter = argumentList[i];
                        StringBuilder parameterStrBuilder = new StringBuilder("{");
                        parameterStrBuilder.Append(i.ToString());
                        parameterStrBuilder.Append("}");
                        string parameterStr = parameterStrBuilder.ToString();
                        prefix = prefix.Replace(parameterStr, argumentParameter);
                    }
                    // The copy's Prefix is overwritten only when arguments were given; without
                    // them, the stored value stays.
                    topicResultJToken["Prefix"] = prefix;
                }
            }

            string id = topicJToken.Value<string>("Id");

            // For a subscribe topic, the variables come from the publish topics that share its
            // parent, not from the subscribe topic itself. An empty result gives Count 0 and no
            // VariableList key.
            JArray variableArrayList = VariableBuilder.GetVariableList(id);
            if (variableArrayList != null && variableArrayList.Count > 0)
            {
                int count = variableArrayList.Count;
                topicResultJToken["Count"] = count;
                topicResultJToken["VariableList"] = variableArrayList;
            }else
            {
                topicResultJToken["Count"] = 0;
            }
            log.Debug("获取完成");
            return topicResultJToken;
        }
    }
}
