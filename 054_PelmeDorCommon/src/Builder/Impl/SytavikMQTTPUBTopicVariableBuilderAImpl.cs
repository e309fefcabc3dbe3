/*
 * Fetches the variables of one topic through the server client, keyed by the topic Id in param,
 * and numbers them in the order they arrive.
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
    [AppService(Name = "SytavikMQTTPUBTopicVariableBuilderA", Type = typeof(ISytavikMQTTPUBTopicVariableBuilderA))]
    public class SytavikMQTTPUBTopicVariableBuilderAImpl: ISytavikMQTTPUBTopicVariableBuilderA
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JArray GetVariableList(string param)
        {

            log.Debug("获取博远MQTT变量列表...");

            JArray variableJArray = null;

            log.Debug("调用数据库模块获取博远MQTT变量列表");
            // variableJArray stays null if the request errors or returns something other than a
            // JArray; an empty array is returned as received.
            ServerClient.CreateRequest("/MQTT/Sytavik/GetVariableList", param).Success((object variableListObject) =>
            {
                log.Debug("数据库模块成功获取博远MQTT变量列表");
                variableJArray = variableListObject as JArray;
            }).Error((Exception ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取博远MQTT变量列表");
            }).Request();
            if(variableJArray != null && variableJArray.Count > 0)
            {
                int index = 0;
                // OrderNumber is written onto the returned tokens themselves and runs 0, 1, 2 in
                // list order, so three variables get 0, 1 and 2 whatever numbers they held before.
                foreach (JToken variableJToken in variableJArray)
                {
                    variableJToken["OrderNumber"] = index;
                    index++;
                }
            }

            log.Debug("获取完成");

            return variableJArray;
        }
    }
}
