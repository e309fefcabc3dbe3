/*
 * Builds the system topic list for a parent node. GetTopicList fetches the raw system topics
 * through the event server client, and GetTopic copies each one, fills Prefix placeholders from
 * the caller's ArgumentList and attaches that topic's variables from the injected system variable
 * builder. The methods share only the injected services, so GetTopic can also be called alone. An
 * empty topic list gives null, and a topic without variables gets Count 0.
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
    [AppService(Name = "SytavikMQTTSystemTopicBuilder", Type = typeof(ISytavikMQTTSystemTopicBuilder))]
    public class SytavikMQTTSystemTopicBuilderImpl : ISytavikMQTTSystemTopicBuilder
    {
        [AppResource]
        public IEventServerClient ServerClient = null;
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("SytavikMQTTSystemVariableBuilder")]
        public ISytavikMQTTSystemVariableBuilder VariableBuilder = null;

        /// <summary>
        /// param must carry ParentId and may carry ArgumentList; returns null instead of an empty
        /// array when no topic is built.
        /// </summary>
        public JArray GetTopicList(JToken param)
        {
            log.Debug("获取远拓MQTT系统主题列表...");

            JArray jArray = null;

            string parentId = param.Value<string>("ParentId");

            // A missing, non-array or empty ArgumentList leaves argumentList null, which makes
            // GetTopic leave every Prefix untouched.
            JArray argumentArray = param["ArgumentList"] as JArray;
            List<string> argumentList = null;
            if (argumentArray != null && argumentArray.Count > 0)
            {
                argumentList = argumentArray.ToObject<List<string>>();
            }

            log.Debug("调用数据库模块获取远拓MQTT系统主题列表");
            JArray topicJArray = null;
            // topicJArray is read right after Request(); a failed request or a non-array response
            // leaves it null, and null is returned.
            ServerClient.CreateRequest("/MQTT/Sytavik/System/GetTopicList", parentId)
                .Success((topicListObject) =>
                {
                    log.Debug("数据库模块成功获取远拓MQTT系统主题列表");
                    topicJArray = topicListObject as JArray;

                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取远拓MQTT系统主题列表");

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
        /// Edits a deep copy and reads Prefix from the original. Example: Prefix "{0}/{1}/sys" with
        /// arguments ["meter","42"] becomes "meter/42/sys". Because placeholders are replaced in
        /// index order, a value inserted for {0} that contains "{1}" is replaced again.
        /// </summary>
        public JToken GetTopic(JToken topicJToken, List<string> argumentList)
        {
            log.Debug("获取远拓MQTT系统主题...");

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
                    // Prefix is written back only when arguments exist; otherwise the copy keeps
                    // the stored value.
                    topicResultJToken["Prefix"] = prefix;
                }
            }

            string id = topicJToken.Value<string>("Id");

            // The system variable builder returns null for an empty list, which leads here to
            // Count 0 and no VariableList key.
            JArray variableArrayList = VariableBuilder.GetVariableList(id);
            if (variableArrayList != null && variableArrayList.Count > 0)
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
