/*
 * Adds an MQTT connection only when the record's Enable flag is true; otherwise it returns null
 * and does nothing. It uses the supplied template, or if none is given, fetches one for the MQTT
 * type from the hardware configuration module. It then delegates to the Sytavik service for that
 * type and to the default service for all others, returning whatever string the delegate returns.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkMQTTAService", Type = typeof(IDataLinkMQTTAService))]
    public class DataLinkMQTTAServiceImpl : IDataLinkMQTTAService
    {
        [AppResource] public IEventServerClient ServerClient;

        [AppResource("DataLinkDefaultMQTTAService")]
        public IDataLinkDefaultMQTTAService DefaultMQTTAService;

        [AppResource("DataLinkSytavikMQTTService")]
        public IDataLinkSytavikMQTTService SytavikMQTTService;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public string AddMQTT(JToken addMQTTParam, JToken mqttJToken, JToken mqttTemplateJToken)
        {
            string mqttType = mqttJToken.Value<string>("MQTTType");
            bool enable = mqttJToken.Value<bool>("Enable");
            //开启MQTT连接
            if (enable)
            {
                JToken tempJToken = mqttTemplateJToken;
                //如果没指定MQTT模板
                if (tempJToken == null)
                {
                    log.Debug("调用硬件配置模块获取MQTT模板");
                    // If this fetch fails or returns a non-JToken, tempJToken stays null and is
                    // still passed on to the delegate.
                    ServerClient.CreateRequest("/Hardware/MQTT/GetMQTTByType", mqttType)
                        .Success(mqttTemplateObject =>
                        {
                            log.Debug("硬件配置模块成功获取MQTT模板");
                            tempJToken = mqttTemplateObject as JToken;
                        })
                        .Error(ex => { log.Error(ex, "硬件配置模块未能成功获取MQTT模板"); })
                        .Request();
                }

                // The same template and parameters go to whichever service matches the type; only
                // the Sytavik type takes the separate path.
                if (mqttType == MQTTTypeEnum.Sytavik)
                {
                    return SytavikMQTTService.AddMQTT(addMQTTParam, mqttJToken, tempJToken);
                }
                return DefaultMQTTAService.AddMQTT(addMQTTParam, mqttJToken, tempJToken);
            }

            return null;
        }
    }
}
