/*
 * Fetches the enabled system variables for one system topic from the database module and numbers
 * them from 0 in response order through OrderNumber. Unlike the publish variable builder, it turns
 * an empty result into null.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

using NLog;
using Newtonsoft.Json.Linq;


namespace PelmeDor.Common.Builder.Impl
{
    [AppService(Name = "SytavikMQTTSystemVariableBuilder", Type = typeof(ISytavikMQTTSystemVariableBuilder))]
    public class SytavikMQTTSystemVariableBuilderImpl : ISytavikMQTTSystemVariableBuilder
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        [AppResource]
        public IEventServerClient ServerClient = null;

        /// <summary>
        /// param is the system topic Id, sent as is to the database module.
        /// </summary>
        public JArray GetVariableList(string param)
        {
            log.Debug("获取远拓MQTT系统变量列表...");
            JArray variableJArray = null;

            log.Debug("调用数据库模块获取远拓MQTT系统变量列表");
            // A failed request or a non-array response leaves variableJArray null, which the
            // method returns.
            ServerClient.CreateRequest("/MQTT/Sytavik/System/GetEnableVariableList", param)
                .Success((varaibleListObject) =>
                {
                    log.Debug("数据库模块成功获取远拓MQTT系统变量列表");
                    variableJArray = varaibleListObject as JArray;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取远拓MQTT系统变量列表");
                }).Request();

            // The tokens are numbered in place, so two variables get OrderNumber 0 and 1 within
            // the returned array.
            if (variableJArray != null && variableJArray.Count > 0)
            {
                int orderNumber = 0;
                foreach (JToken jToken in variableJArray)
                {
                    jToken["OrderNumber"] = orderNumber;
                    orderNumber++;
                }
            }
            log.Debug("获取完成");

            if(variableJArray!=null && variableJArray.Count > 0)
            {
                return variableJArray;
            }else
            {
                return null;
            }
        }


    }
}
