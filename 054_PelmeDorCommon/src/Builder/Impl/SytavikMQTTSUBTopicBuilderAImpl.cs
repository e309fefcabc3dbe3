/*
 * Loads the subscribe topics stored under a parent Id and fills the placeholders in each topic's
 * Prefix from the argument list. It follows the same path as the publish topic builder: it fetches
 * the list through the server client and passes every entry through GetTopic. Unlike that builder,
 * it attaches no variables and sets no Count.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System.Collections.Generic;
using System.Text;
using Mimevan.Tools.CSS.Local;


namespace PelmeDor.Common.Builder.Impl
{

    [AppService(Name = "SytavikMQTTSUBTopicBuilderA", Type = typeof(ISytavikMQTTSUBTopicBuilderA))]
    public class SytavikMQTTSUBTopicBuilderAImpl: ISytavikMQTTSUBTopicBuilderA
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JArray GetTopicList(JToken param)
        {

            log.Debug("获取博远MQTT订阅主题列表...");

            JArray topicJArrayNew = null;

            string parentID = param.Value<string>("ParentId");
            JArray argumentJArray = param["ArgumentList"] as JArray;
            List<string> argumentList = null;
            // Only a non-empty argument array is converted, so GetTopic receives either null or a
            // list with at least one string.
            if (argumentJArray != null && argumentJArray.Count > 0)
            {
                argumentList = argumentJArray.ToObject<List<string>>();
            }

            log.Debug("调用数据库模块获取博远MQTT订阅主题列表");
            JArray topicJArray = null;
            // topicJArray is filled only by the Success callback; errors are logged and leave it
            // null.
            ServerClient.CreateRequest("/MQTT/Sytavik/SUB/GetTopicList", parentID).Success((object topicListObject) =>
            {
                log.Debug("数据库模块成功获取博远MQTT订阅主题列表");
                topicJArray = topicListObject as JArray;
            }).Error((Exception ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取博远MQTT订阅主题列表");
            }).Request();
            if(topicJArray!=null && topicJArray.Count > 0)
            {
                topicJArrayNew = new JArray();
                foreach(JToken topicJToken in topicJArray)
                {
                    JToken topicJTokenNew = GetTopic(topicJToken, argumentList);
                    if(topicJTokenNew != null)
                        topicJArrayNew.Add(topicJTokenNew);
                }
            }

            log.Debug("获取完成");


            // An empty result becomes null, so callers leave SUBTopicList out.
            return (topicJArrayNew != null && topicJArrayNew.Count > 0) ? topicJArrayNew : null;
        }

        public JToken GetTopic(JToken topicJToken, List<string> argumentList)
        {
            log.Debug("获取博远MQTT订阅主题...");

            // Changes go to a deep copy, and the fetched entry keeps its original Prefix.
            JToken topicJTokenNew = topicJToken.DeepClone();

            string prefix = topicJToken.Value<string>("Prefix");
            // Unlike the publish builder, this only tests argumentList for null. Because
            // GetTopicList passes null or a non-empty list, the outcome is the same: the Prefix is
            // rewritten only when there are arguments.
            if (prefix != null && prefix.Length > 0 && argumentList != null)
            {
                // Argument i replaces every {i}; Prefix plant/{0}/in with argument L2 becomes
                // plant/L2/in, while a {1} would stay literal with only one argument.
                for(int i = 0; i < argumentList.Count; i++)
                {
                    string arguemntString = argumentList[i];
                    StringBuilder sbf = new StringBuilder("{");
                    sbf.Append(i.ToString());
                    sbf.Append("}");
                    string holderString = sbf.ToString();
                    prefix = prefix.Replace(holderString, arguemntString);
                }
                topicJTokenNew["Prefix"] = prefix;
            }

            log.Debug("获取完成");

            return topicJTokenNew;
        }
    }
}
