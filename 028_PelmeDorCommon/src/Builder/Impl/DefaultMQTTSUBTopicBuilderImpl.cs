/*
 * Builds the list of MQTT subscription topics for a device. GetTopicList reads ParentId and
 * ArgumentList, asks the bus for the stored subscription topics, and passes each one to GetTopic,
 * which returns a copy with its URL placeholders filled. Unlike the publish builder, no
 * memory-group or address lookups are made, so each topic is kept as stored apart from its Url.
 */
using System;
using System.Text;
using System.Collections.Generic;
using NLog;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.Builder;

namespace PelmeDor.Common.Builder.Impl
{
    [AppServiceAttribute(Name = "DefaultMQTTSUBTopicBuilder", Type = typeof(IDefaultMQTTSUBTopicBuilder))]
    public class DefaultMQTTSUBTopicBuilderImpl : IDefaultMQTTSUBTopicBuilder
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        /// <summary>
        /// 获取默认MQTT订阅主题列表
        /// </summary>
        /// <param name="param">默认MQTT订阅主题变量</param>
        /// <returns>默认MQTT订阅主题列表</returns>
        public JArray GetTopicList(JToken param)
        {
            log.Debug("调用默认MQTT订阅主题列表...");
            JArray otherDefaultMQTTPUBTopicList = null;
            string deviceId = param.Value<string>("ParentId");
            // A missing, non-array or empty ArgumentList leaves argumentList null, and the topics
            // are then returned with their Url untouched.
            JArray argumentJArray = param["ArgumentList"] as JArray;
            List<string> argumentList = null;
            if (argumentJArray != null && argumentJArray.Count > 0)
            {
                argumentList = argumentJArray.ToObject<List<string>>();
            }

            log.Debug("调用数据库模块获取默认MQTT订阅主题列表");
            JArray topicJArray = null;
            // The result is read right after Request(). If the Error callback runs instead,
            // topicJArray stays null and the method returns null.
            ServerClient
                .CreateRequest("/MQTT/Default/SUB/GetTopicList", deviceId)
                .Success(delegate (object topicListObject)
                {
                    log.Debug("数据库模块成功获取默认MQTT订阅主题列表");
                    topicJArray = topicListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取默认MQTT订阅主题列表");
                })
                .Request();

            if(topicJArray != null && topicJArray.Count > 0)
            {
                otherDefaultMQTTPUBTopicList = new JArray();
                JToken otherDefaultMQTTPUBTopic;
                foreach (JToken topicJToken in topicJArray)
                {
                    otherDefaultMQTTPUBTopic = GetTopic(topicJToken, argumentList);
                    if (otherDefaultMQTTPUBTopic != null)
                    {
                        otherDefaultMQTTPUBTopicList.Add(otherDefaultMQTTPUBTopic);
                    }
                }
            }
            log.Debug("调用完成");
            // When there are no topics, the method returns null rather than an empty array.
            return (otherDefaultMQTTPUBTopicList != null && otherDefaultMQTTPUBTopicList.Count > 0) ? otherDefaultMQTTPUBTopicList : null;
        }

        /// <summary>
        /// 获取默认MQTT订阅主题
        /// </summary>
        /// <param name="topicJToken">默认MQTT订阅主题</param>
        /// <param name="argumentList">主题URL参数列表</param>
        /// <returns>默认MQTT订阅主题</returns>
        public JToken GetTopic(JToken topicJToken, List<string> argumentList)
        {
            log.Debug("获取默认MQTT订阅主题...");
            // Cloning first means the returned topic is always a copy, and the caller's token
            // keeps its original Url whatever happens below.
            JToken otherTopic = topicJToken.DeepClone();
            string url = topicJToken.Value<string>("Url");
            if (url != null && url.Length > 0)
            {
                if(argumentList != null && argumentList.Count > 0)
                {
                    // Each "{i}" is replaced by argument i in index order, so "sub/{0}" with ["X"]
                    // becomes "sub/X". A placeholder with no matching argument, such as "{1}" in
                    // that case, stays in the Url.
                    for (int argumentIndex = 0; argumentIndex < argumentList.Count; argumentIndex++)
                    {
                        StringBuilder replaceStrBuilder = new StringBuilder("{");
                        replaceStrBuilder.Append(argumentIndex.ToString());
                        replaceStrBuilder.Append("}");
                        string replaceStr = replaceStrBuilder.ToString();
                        string valueStr = argumentList[argumentIndex];
                        url = url.Replace(replaceStr, valueStr);
                    }
                    // Url is written back only when substitution ran. An empty or missing Url, or
                    // no arguments, leaves the cloned value as it was.
                    otherTopic["Url"] = url;
                }
            }
            log.Debug("获取完成");
            return otherTopic;
        }
    }
}
