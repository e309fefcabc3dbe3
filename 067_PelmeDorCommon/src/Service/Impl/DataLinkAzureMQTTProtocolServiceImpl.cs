/*
 * Adds and removes a parent record's Azure MQTT protocol by sending requests through the
 * event-server client to the /MQTT/Azure routes. Neither method returns an outcome; success or
 * failure is only written to the log.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.CSS.Local;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(
        Name = "DataLinkAzureMQTTProtocolService",
        Type = typeof(IDataLinkAzureMQTTProtocolService)
    )]
    public class DataLinkAzureMQTTProtocolServiceImpl : IDataLinkAzureMQTTProtocolService
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// ParentId comes from addProtocolParam and the four settings come from protocolJToken. No
        /// Id is sent, because the service assigns a new GUID on insert.
        /// </summary>
        public void AddProtocol(JToken addProtocolParam, JToken protocolJToken)
        {
            log.Debug("添加微软MQTT协议...");

            string protocolParentId = addProtocolParam.Value<string>("ParentId");
            int keepAlive = protocolJToken.Value<int>("KeepAlive");
            int upDataMinTimeout = protocolJToken.Value<int>("UpDataMinTimeout");
            int upDataMaxTimeout = protocolJToken.Value<int>("UpDataMaxTimeout");
            string connectionString = protocolJToken.Value<string>("ConnectionString");

            log.Debug("调用数据库模块添加微软MQTT协议");
            string protocolId = null;
            // A fresh JObject carries only the five fields the insert needs, so extra properties
            // on either input are not forwarded.
            JToken azureMqttProtocolParam = new JObject();
            azureMqttProtocolParam["ParentId"] = protocolParentId;
            azureMqttProtocolParam["KeepAlive"] = keepAlive;
            azureMqttProtocolParam["UpDataMinTimeout"] = upDataMinTimeout;
            azureMqttProtocolParam["UpDataMaxTimeout"] = upDataMaxTimeout;
            azureMqttProtocolParam["ConnectionString"] = connectionString;
            ServerClient.CreateRequest(
                "/MQTT/Azure/AddProtocol",
                azureMqttProtocolParam
                )
                .Success(protocolIdObject =>
                {
                    log.Debug("数据库模块成功添加微软MQTT协议");
                    // The new id is used only for the empty check below and is not handed back to
                    // the caller.
                    protocolId = protocolIdObject as string;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功添加微软MQTT协议");
                })
                .Request();

            // Null covers both a failed request and a Success payload that is not a string.
            if (string.IsNullOrEmpty(protocolId))
            {
                log.Error("无法添加微软MQTT协议");
            }

            log.Debug("添加完成");
        }

        public void DeleteProtocolByParentId(string param)
        {
            log.Debug("删除微软MQTT协议...");

            log.Debug("调用数据库模块删除微软MQTT协议");
            // Asks the service to delete the rows whose parent_id matches. The Error callback only
            // logs, so failures are not raised to the caller.
            ServerClient.CreateRequest(
                "/MQTT/Azure/DeleteProtocolByParentId",
                param
                )
                .Success(_ =>
                {
                    log.Debug("数据库模块成功删除微软MQTT协议");
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功删除微软MQTT协议");
                })
                .Request();

            log.Debug("删除完成");
        }
    }
}
