/*
 * Loads the publish topics stored under a parent Id and prepares each one: placeholders in its
 * Prefix are filled from the argument list, and the topic's variables are attached with their
 * number as Count. GetTopicList fetches the raw list through the server client and passes every
 * entry through GetTopic. GetTopic gets the variable list from the injected variable builder,
 * keyed by the topic's Id.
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

    [AppService(Name = "SytavikMQTTPUBTopicBuilderA", Type = typeof(ISytavikMQTTPUBTopicBuilderA))]
    public class SytavikMQTTPUBTopicBuilderAImpl: ISytavikMQTTPUBTopicBuilderA
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("SytavikMQTTPUBTopicVariableBuilderA")]
        public ISytavikMQTTPUBTopicVariableBuilderA VariableBuilder;

        public JArray GetTopicList(JToken param)
        {

            log.Debug("获取博远MQTT发布主题列表...");

            JArray topicJArrayNew = null;

            string parentID = param.Value<string>("ParentId");
            JArray argumentJArray = param["ArgumentList"] as JArray;
            List<string> argumentList = null;
            // The JSON argument array becomes a list of strings only when it has entries, so
            // GetTopic sees either null or a non-empty list.
            if (argumentJArray != null && argumentJArray.Count > 0)
            {
                argumentList = argumentJArray.ToObject<List<string>>();
            }

            log.Debug("调用数据库模块获取博远MQTT发布主题列表");
            JArray topicJArray = null;
            // topicJArray is set only by the Success callback. An error, or a result that is not a
            // JArray, leaves it null, and the method then returns null.
            ServerClient.CreateRequest("/MQTT/Sytavik/PUB/GetTopicList", parentID).Success((object topicListObject) =>
            {
                log.Debug("数据库模块成功获取博远MQTT发布主题列表");
                topicJArray = topicListObject as JArray;
            }).Error((Exception ex) =>
            {
                log.Error(ex,"数据库模块未能成功获取博远MQTT发布主题列表");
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


            // Null is returned instead of an empty array, so callers that check for null and Count
            // > 0 leave the key out.
            return (topicJArrayNew != null && topicJArrayNew.Count > 0) ? topicJArrayNew : null;
        }

        /// <summary>
        /// Works on a deep copy of the stored topic, so the rewritten Prefix, Count and
        /// VariableList never touch the array the server client returned.
        /// </summary>
        public JToken GetTopic(JToken topicJToken, List<string> argumentList)
        {
            log.Debug("获取博远MQTT变量列表...");

            JToken topicJTokenNew = topicJToken.DeepClone();

            string topicID = topicJToken.Value<string>("Id");
            string prefix = topicJToken.Value<string>("Prefix");
            // An empty or missing Prefix is left as it is, and so is any Prefix when there are no
            // arguments.
            if (prefix != null && prefix.Length > 0)
            {
                if (argumentList != null && argumentList.Count > 0)
                {
                    // Each argument i replaces every {i} in the prefix; for example, Prefix
                    // dev/{0}/out/{1} with arguments A1 and 7 becomes dev/A1/out/7. Passes run in
                    // index order, so text inserted by an earlier argument is scanned by later
                    // passes, and a placeholder with no matching argument stays literal.
                    for(int i = 0; i < argumentList.Count; i++)
                    {
                        StringBuilder sbf = new StringBuilder("{");
                        sbf.Append(i.ToString());
                        sbf.Append("}");
                        string holderString = sbf.ToString();
                        string arguemntString = argumentList[i];
                        prefix = prefix.Replace(holderString, arguemntString);
                    }
                    topicJTokenNew["Prefix"] = prefix;
                }
            }
            // Variables are fetched by the stored topic Id, whether or not the prefix was
            // rewritten.
            JArray variableJArray = VariableBuilder.GetVariableList(topicID);
            if(variableJArray != null && variableJArray.Count > 0)
            {
                int count = variableJArray.Count;
                topicJTokenNew["Count"] = count;
                topicJTokenNew["VariableList"] = variableJArray;
            }
            else
            {
                // A missing or empty variable list still sets Count to 0 but adds no VariableList
                // key.
                topicJTokenNew["Count"] = 0;
            }

            log.Debug("获取完成");

            return topicJTokenNew;
        }
    }
}
