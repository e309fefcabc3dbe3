/*
 * Collects the variables a subscribe topic is linked to through a chain of lookups. It fetches the
 * subscribe topic and uses its ParentId to list the publish topics under the same parent. It then
 * fetches each publish topic's variables whose IO type is WriteOnly or ReadAndWrite. All variables
 * are merged into one array with a single running OrderNumber. A missing subscribe topic raises an
 * exception, while failures at the later steps only shrink the result or make it null.
 */
using System;
using System.Collections.Generic;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

using NLog;
using Newtonsoft.Json.Linq;


namespace PelmeDor.Common.Builder.Impl
{
    [AppService(Name = "SytavikMQTTSUBTopicVariableBuilderB", Type = typeof(ISytavikMQTTSUBTopicVariableBuilderB))]
    public class SytavikMQTTSUBTopicVariableBuilderBImpl : ISytavikMQTTSUBTopicVariableBuilderB
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        [AppResource]
        public IEventServerClient ServerClient = null;


        /// <summary>
        /// param is the subscribe topic Id; returns null rather than an empty array when no
        /// variable is found.
        /// </summary>
        public JArray GetVariableList(string param)
        {
            log.Debug("获取远拓MQTT订阅主题的变量列表...");

            JArray variableArray = null;

            //获取订阅主题下的所有的变量
            //首先获取订阅主题信息
            //订阅主题的ParentId作为发布主题父节点Id去请求发布主题列表
            //获取发布主题列表下所有的变量

            string subTopicId = param;


            log.Debug("调用数据库模块获取远拓MQTT订阅主题");
            JToken subTopicJToken = null;
            ServerClient.CreateRequest("/MQTT/Sytavik/SUB/GetTopic", subTopicId)
                .Success((subTopicObject) =>
                {
                    log.Debug("数据库模块成功获取远拓MQTT订阅主题");
                    subTopicJToken = subTopicObject as JToken;

                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取远拓MQTT订阅主题");

                }).Request();

            // Unlike the other lookups here, a missing subscribe topic throws AppServiceException
            // with code 1, since without its ParentId there is no publish topic list to search.
            if (subTopicJToken == null)
            {
                throw new AppServiceException(1, "无法获取远拓MQTT订阅主题");
            }

            string pubTopicParentId = subTopicJToken.Value<string>("ParentId");
            log.Debug("调用数据库模块获取远拓MQTT发布主题列表");
            JArray pubTopicJArray = null;
            ServerClient.CreateRequest("/MQTT/Sytavik/PUB/GetTopicList", pubTopicParentId)
                .Success((pubTopicListObject) =>
                {
                    log.Debug("数据库模块成功获取远拓MQTT发布主题列表");
                    pubTopicJArray = pubTopicListObject as JArray;

                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取远拓MQTT发布主题列表");

                }).Request();


            // A failed or empty publish topic lookup leaves variableArray null, so the method
            // returns null.
            if (pubTopicJArray != null && pubTopicJArray.Count > 0)
            {

                variableArray = new JArray();
                // orderNumber is declared outside the topic loop, so numbering runs across topics:
                // if the first publish topic gives three variables and the second gives two, they
                // get 0 to 2 and 3 to 4.
                int orderNumber = 0;
                
                foreach (JToken pubTopicJToken in pubTopicJArray)
                {
                    string pubTopicId = pubTopicJToken.Value<string>("Id");

                    log.Debug("调用数据库模块获取远拓MQTT变量列表");
                    JArray variableJArray = null;
                    // This filter differs from the publish variable builder, which asks for
                    // ReadOnly and ReadAndWrite, so ReadAndWrite variables can appear on both
                    // sides.
                    List<string> ioTypeList = new List<string>();
                    ioTypeList.Add(SytavikMQTTIOTypeEnum.WriteOnly);
                    ioTypeList.Add(SytavikMQTTIOTypeEnum.ReadAndWrite);
                    JArray ioTypeJArray = JArray.FromObject(ioTypeList);

                    JToken tokenParam = new JObject();
                    tokenParam["ParentId"] = pubTopicId;
                    tokenParam["IOTypeList"] = ioTypeJArray;
                    ServerClient.CreateRequest("/MQTT/Sytavik/GetVariableListByIOType", tokenParam)
                        .Success((variableListObject) =>
                        {
                            log.Debug("数据库模块成功获取远拓MQTT变量列表");
                            variableJArray = variableListObject as JArray;

                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "数据库模块未能成功获取远拓MQTT变量列表");

                        }).Request();


                    // A failed or empty request for one publish topic only skips that topic's
                    // variables; the loop goes on with the next topic.
                    if (variableJArray != null && variableJArray.Count > 0)
                    {
                        foreach (JToken jToken in variableJArray)
                        {
                            jToken["OrderNumber"] = orderNumber;
                            orderNumber++;
                            variableArray.Add(jToken);
                        }
                    }
                    
                }

            }

            
            log.Debug("获取完成");

            if (variableArray != null && variableArray.Count > 0)
            {
                return variableArray;
            }
            else
            {
                return null;
            }
        }


    }
}
