/*
 * Sends a delete request for one MQTT configuration to one of two injected services, chosen by its
 * MQTTType.
 */
using Mimevan.Tools.App.Local;
using NLog;
using System;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// Routes MQTT deletion by type: "4" goes to the Sytavik service and all others go to the
    /// default service.
    /// </summary>
    [AppService(Name = "DataLinkMQTTEService", Type = typeof(IDataLinkMQTTEService))]
    public class DataLinkMQTTEServiceImpl : IDataLinkMQTTEService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        [AppResource] public IEventServerClient ServerClient;

        [AppResource("DataLinkDefaultMQTTEService")]
        public IDataLinkDefaultMQTTEService DefaultMQTTEService;

        [AppResource("DataLinkSytavikMQTTService")]
        public IDataLinkSytavikMQTTService SytavikMQTTService;

        /// <summary>
        /// Nothing is returned; the outcome shows only in the log and in the called service.
        /// </summary>
        public void DeleteMQTT(Newtonsoft.Json.Linq.JToken param)
        {
            log.Debug("删除MQTT...");
            // The services receive a deep copy, so any change they make leaves the caller's param
            // untouched.
            Newtonsoft.Json.Linq.JToken jToken = param.DeepClone();
            if (jToken != null)
            {
                // A missing MQTTType reads as null and goes to the default service.
                String mqttType = jToken.Value<String>("MQTTType");
                if(mqttType == MQTTTypeEnum.Sytavik)
                {
                    SytavikMQTTService.DeleteMQTT(jToken);
                }
                else
                {
                    DefaultMQTTEService.DeleteMQTT(jToken);
                }
            }

            log.Debug("删除完成");
        }
    }
}
