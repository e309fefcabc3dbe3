/*
 * Loads the MQTT protocol settings for a parent node from the database module and prepares them
 * for use. It decrypts the stored password, clears the certificate file fields that the TLS flags
 * do not call for, and fills the {0}/{1} placeholders in HistoryTopic with DeviceType and
 * DeviceId. The same two values are attached as ArgumentList, the key the topic builders'
 * GetTopicList reads from its param to fill topic prefixes. A missing protocol is only logged, and
 * null is returned.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Encryption;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Builder.Impl
{

    [AppService(Name = "SytavikMQTTProtocolBuilder", Type = typeof(ISytavikMQTTProtocolBuilder))]
    public class SytavikMQTTProtocolBuilderImpl : ISytavikMQTTProtocolBuilder
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        [AppResource]
        public IEventServerClient ServerClient = null;

        [AppResource("Encryptor")]
        public IEncryptor Encryptor = null;
        #region ISytavikMQTTProtocolBuilder 成员
        /// <summary>
        /// param is the parent Id; the token from the response is changed in place and returned.
        /// </summary>
        public JToken GetProtocolByParentId(string param)
        {
            log.Debug("获取远拓MQTT协议...");

            JToken protocolJToken = null;
            log.Debug("调用数据库模块获取远拓MQTT协议");
            // If the request fails or the response is not a JToken, protocolJToken stays null and
            // the else branch below logs it.
            ServerClient.CreateRequest("/MQTT/Sytavik/GetProtocolByParentId", param)
                .Success((protocolObject) =>
                {
                    log.Debug("数据库模块成功获取远拓MQTT协议");
                    protocolJToken = protocolObject as JToken;

                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取远拓MQTT协议");

                }).Request();



            if (protocolJToken != null)
            {
                string password = protocolJToken.Value<string>("Password");
                if (password != null && password.Length > 0)
                {
                    // The stored password is decrypted with the key the protocol service stores it
                    // under; an empty or missing password is left as it is.
                    password = Encryptor.Decrypt(password, "SytavikMQTT");
                    protocolJToken["Password"] = password;
                }
                

                // With CAEnable off, all three file fields are nulled. With CAEnable on but
                // MutAuth off, only CertFile and KeyFile are nulled, so CAFile remains. With both
                // on, all three are kept.
                bool caEnable = protocolJToken.Value<bool>("CAEnable");
                if (caEnable)
                {
                    bool mutAuth = protocolJToken.Value<bool>("MutAuth");
                    if (!mutAuth)
                    {
                        protocolJToken["CertFile"] = null;
                        protocolJToken["KeyFile"] = null;
                    }
                }
                else
                {
                    protocolJToken["CAFile"] = null;
                    protocolJToken["CertFile"] = null;
                    protocolJToken["KeyFile"] = null;
                }


                string deviceType = protocolJToken.Value<string>("DeviceType");
                string deviceId = protocolJToken.Value<string>("DeviceId");
                // The list order fixes the placeholder numbers: DeviceType fills {0} and DeviceId
                // fills {1}. For example, HistoryTopic "{0}/{1}/history" with type "meter" and id
                // "42" becomes "meter/42/history".
                List<string> argumentList = new List<string>();
                argumentList.Add(deviceType);
                argumentList.Add(deviceId);

                string historyTopic = protocolJToken.Value<string>("HistoryTopic");
                if (historyTopic != null && historyTopic.Length > 0)
                {
                    for (int i = 0; i < argumentList.Count; i++)
                    {
                        string argumentParameter = argumentList[i];
                        StringBuilder parameterStrBuilder = new StringBuilder("{");
                        parameterStrBuilder.Append(i.ToString());
                        parameterStrBuilder.Append("}");
                        string parameterStr = parameterStrBuilder.ToString();
                        historyTopic = historyTopic.Replace(parameterStr, argumentParameter);
                    }
                    protocolJToken["HistoryTopic"] = historyTopic;
                }

                // ArgumentList is set even when HistoryTopic is empty, and it holds null entries
                // when DeviceType or DeviceId is absent from the protocol.
                JArray argumentArray = JArray.FromObject(argumentList);

                protocolJToken["ArgumentList"] = argumentArray;

            }
            else
            {
                log.Error("无法获取远拓MQTT协议");
            }

            log.Debug("获取完成");
            return protocolJToken;
        }


        #endregion
    }
}
