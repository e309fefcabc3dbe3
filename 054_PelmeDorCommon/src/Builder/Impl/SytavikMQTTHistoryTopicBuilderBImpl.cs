/*
 * Wraps the history topic settings of a protocol token into a one-element array. HistoryTopic
 * becomes Prefix, and SingleTabMax, QoS and Retain are copied across, the first three read as
 * strings.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.CSS.Local;


namespace PelmeDor.Common.Builder.Impl
{
    [AppService(Name = "SytavikMQTTHistoryTopicBuilderB", Type = typeof(ISytavikMQTTHistoryTopicBuilderB))]
    public class SytavikMQTTHistoryTopicBuilderBImpl : ISytavikMQTTHistoryTopicBuilderB
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        public JArray GetTopicList(JToken param)
        {

            log.Debug("获取博远MQTT历史主题列表...");
            JArray topicJArray = new JArray();


            // Missing keys give null strings, and a missing Retain reads as false.
            string pefix = param.Value<string>("HistoryTopic");
            string singleTabMax = param.Value<string>("SingleTabMax");
            string qos = param.Value<string>("QoS");
            bool retain = param.Value<bool>("Retain");

            JToken topicJToken = new JObject();
            topicJToken["Prefix"] = pefix;
            topicJToken["SingleTabMax"] = singleTabMax;
            topicJToken["QoS"] = qos;
            topicJToken["Retain"] = retain;
            // The returned array holds exactly this one entry.
            topicJArray.Add(topicJToken);


            log.Debug("获取完成");

            return topicJArray;
        }
    }
}
