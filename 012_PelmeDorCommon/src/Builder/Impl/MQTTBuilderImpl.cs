/*
 * Loads the MQTT record for a device or gateway Id from the database module over the event server.
 * It then passes that record to the builder for its type: the Sytavik builder for the Sytavik
 * type, and the default builder for every other type. The builder's result is returned, or null
 * when no record is obtained.
 */
using System;
using Mimevan.Tools.Bus.Local;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder.Impl
{
    [AppService(Name = "MQTTBuilder", Type = typeof(IMQTTBuilder))]
    public class MQTTBuilderImpl : IMQTTBuilder
    {
        [AppResource] public IEventServerClient ServerClient;
        [AppResource("DefaultMQTTBuilder")] public IDefaultMQTTBuilder DefaultMQTTBuilder;

        [AppResource("SytavikMQTTBuilderA")] public ISytavikMQTTBuilderA SytavikMQTTBuilder;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public JToken GetMQTTByParentId(string param)
        {
            log.Debug("获取MQTT...");
            JToken binder = null;
            //调用数据库模块根据设备/网关Id获取MQTT
            log.Debug("调用数据库模块获取MQTT");
            JToken mqttJToken = null;
            // The record is captured by the Success callback and read once Request() returns. On
            // an error, or when the result is not a JToken, mqttJToken stays null and no builder
            // is called.
            ServerClient.CreateRequest("/MQTT/GetMQTTByParentId", param)
                .Success(mqttObject =>
                {
                    log.Debug("数据库模块成功获取MQTT");
                    mqttJToken = mqttObject as JToken;
                })
                .Error(ex => { log.Error(ex, "数据库模块未能成功获取MQTT"); })
                .Request();

            if (mqttJToken != null)
            {
                string mqttType = mqttJToken.Value<string>("MQTTType");
                //如果是自有云MQTT
                if (mqttType == MQTTTypeEnum.Sytavik)
                {
                    binder = SytavikMQTTBuilder.GetMQTT(mqttJToken);
                }
                else
                {
                    binder = DefaultMQTTBuilder.GetMQTT(mqttJToken);
                }
            }

            log.Debug("获取完成");
            return binder;
        }
    }
}
