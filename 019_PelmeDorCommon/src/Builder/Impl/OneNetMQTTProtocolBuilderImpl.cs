/*
 * Fetches a protocol record by parent id through an event-server request. It decrypts DeviceSecret
 * in place and adds an ArgumentList holding the secret and DeviceName. It returns null when the
 * lookup yields nothing.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Encryption;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using PelmeDor.Common.Builder;

namespace PelmeDor.Common.Builder.Impl
{
    [AppService(Name = "OneNetMQTTProtocolBuilder", Type = typeof(IOneNetMQTTProtocolBuilder))]
    public class OneNetMQTTProtocolBuilderImpl : IOneNetMQTTProtocolBuilder
    {
        /// <summary>
        /// ServerClient is used on every call. Encryptor is used only when a non-empty DeviceSecret
        /// comes back, so each must be set before that point.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient = null;
        [AppResource("MQTT.Encryptor")]
        public IEncryptor Encryptor = null;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public JToken GetProtocolByParentId(string param)
        {
            log.Debug("获取中国移动MQTT协议...");

            JToken protocolJToken = null;

            log.Debug("调用数据库模块获取中国移动MQTT协议");
            ServerClient.CreateRequest("/MQTT/OneNet/GetProtocolByParentId", param)
                .Success((protocolObject) => {
                    log.Debug("数据库模块成功获取中国移动MQTT协议");
                    // A result that is not a JToken becomes null here, and the check below treats
                    // that the same as a failed request.
                    protocolJToken = protocolObject as JToken;
                }).Error((ex) => {
                    log.Error(ex, "数据库模块未能成功获取中国移动MQTT协议");
                }).Request();

            if (protocolJToken != null)
            {
                var deviceSecret = protocolJToken.Value<string>("DeviceSecret");
                // A null or empty secret skips decryption and goes into ArgumentList unchanged, so
                // "" yields ["", name].
                if(deviceSecret!=null && deviceSecret.Length > 0) 
                {
                    deviceSecret = Encryptor.Decrypt(deviceSecret, "OneNetMQTT");
                    protocolJToken["DeviceSecret"] = deviceSecret;
                }
                var deviceName = protocolJToken.Value<string>("DeviceName");
                // The order is secret first, then name. A missing DeviceName gives a null second
                // entry.
                var argumentList = new List<string>();
                argumentList.Add(deviceSecret);
                argumentList.Add(deviceName);

                var argumentListArray = JArray.FromObject(argumentList);
                protocolJToken["ArgumentList"] = argumentListArray;
            }
            else
            {
                log.Error("无法获取中国移动MQTT协议");
            }

            log.Debug("获取完成");

            return protocolJToken;
        }

    }
}
