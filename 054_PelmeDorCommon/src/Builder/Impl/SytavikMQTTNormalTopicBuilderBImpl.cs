/*
 * Groups a parent's publish and subscribe topic lists into one normal-topic entry and totals their
 * Count values. Both child builders receive the same ParentId and, when it is non-empty, the same
 * ArgumentList. Their non-empty lists are stored as PUBTopicList and SUBTopicList on a single
 * JObject, which is returned as the only element of an array.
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
    [AppService(Name = "SytavikMQTTNormalTopicBuilderB", Type = typeof(ISytavikMQTTNormalTopicBuilderB))]
    public class SytavikMQTTNormalTopicBuilderBImpl : ISytavikMQTTNormalTopicBuilderB
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("SytavikMQTTPUBTopicBuilderB")]
        public ISytavikMQTTPUBTopicBuilderB PUBTopicBuilder;

        [AppResource("SytavikMQTTSUBTopicBuilderB")]
        public ISytavikMQTTSUBTopicBuilderB SUBTopicBuilder;

        public JArray GetTopicList(JToken param)
        {

            log.Debug("获取博远MQTT普通主题列表...");
            JArray topicJArray = new JArray();

            string parentID = param.Value<string>("ParentId");
            JArray argumentList = param["ArgumentList"] as JArray;        



            JToken normalTopicJToken = new JObject();

            JToken parameter = new JObject();
            parameter["ParentId"] = parentID;
            if (argumentList != null && argumentList.Count > 0)
                parameter["ArgumentList"] = argumentList;

            // count sums the Count field of every publish and subscribe topic. For example,
            // publish topics with Count 3 and 2 plus one subscribe topic with Count 4 give 9, and
            // a topic without a Count key adds 0.
            int count = 0;
            JArray pubTopicList = PUBTopicBuilder.GetTopicList(parameter);
            if (pubTopicList != null && pubTopicList.Count > 0)
            {
                foreach(JToken topicJToken in pubTopicList)
                {
                    int topicCount = topicJToken.Value<int>("Count");
                    count = count + topicCount;
                }
                normalTopicJToken["PUBTopicList"] = pubTopicList;
            }
            

            // A second parameter object is built for the subscribe builder instead of reusing the
            // publish one, so anything the publish builder did to its parameter cannot reach this
            // call.
            JToken subParameter = new JObject();
            subParameter["ParentId"] = parentID;
            if (argumentList != null && argumentList.Count > 0)
                subParameter["ArgumentList"] = argumentList;

            JArray subTopicList = SUBTopicBuilder.GetTopicList(subParameter);
            if (subTopicList != null && subTopicList.Count > 0)
            {
                foreach (JToken topicJToken in subTopicList)
                {
                    int topicCount = topicJToken.Value<int>("Count");
                    count = count + topicCount;
                }
                normalTopicJToken["SUBTopicList"] = subTopicList;
            }
            // Count is written even when both lists are null or empty; then it is 0 and the entry
            // carries no list keys.
            normalTopicJToken["Count"] = count;


            // The array always holds this single entry.
            topicJArray.Add(normalTopicJToken);

            log.Debug("获取完成");

            return topicJArray;
        }
    }
}
