/*
 * Fetches the variables under one publish topic from the database module, keeping only those whose
 * IO type is ReadOnly or ReadAndWrite. It numbers them in response order through an OrderNumber
 * field. The publish topic builder calls it once per topic, passing that topic's Id.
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
    //发布变量
    [AppService(Name = "SytavikMQTTPUBTopicVariableBuilderB", Type = typeof(ISytavikMQTTPUBTopicVariableBuilderB))]
    public class SytavikMQTTPUBTopicVariableBuilderBImpl : ISytavikMQTTPUBTopicVariableBuilderB
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        [AppResource]
        public IEventServerClient ServerClient = null;

        /// <summary>
        /// param is the topic Id and is sent as ParentId. Unlike the system variable builder, this
        /// method returns an empty array from the server as is rather than turning it into null.
        /// </summary>
        public JArray GetVariableList(string param)
        {
            log.Debug("获取远拓MQTT变量列表...");
            JArray variableJArray = null;

            log.Debug("调用数据库模块获取远拓MQTT变量列表");
            List<string> ioTypeList = new List<string>();
            ioTypeList.Add(SytavikMQTTIOTypeEnum.ReadOnly);
            ioTypeList.Add(SytavikMQTTIOTypeEnum.ReadAndWrite);
            JArray ioTypeJArray = JArray.FromObject(ioTypeList);

            JToken tokenParam = new JObject();
            tokenParam["ParentId"] = param;
            tokenParam["IOTypeList"] = ioTypeJArray;
            // A failed request or a non-array response leaves variableJArray null, and that null
            // is returned to the caller.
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

            

            if (variableJArray != null && variableJArray.Count > 0)
            {
                // OrderNumber starts at 0 and follows response order, so three variables get 0, 1
                // and 2; the tokens are changed in place inside the returned array.
                int orderNumber = 0;
                foreach(JToken jToken in variableJArray)
                {
                    jToken["OrderNumber"] = orderNumber;
                    orderNumber++;
                }
            }
            log.Debug("获取完成");
            return variableJArray;
        }


    }
}
