using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.XML.Impl {
    /// <summary>
    /// 创恒MQTT协议XML读取器实现
    /// </summary>
    [AppService(Name = "SytavikMQTTProtocolXmlReaderA", Type = typeof(ISytavikMQTTProtocolXmlReaderA))]
    public class SytavikMQTTProtocolXmlReaderAImpl : ISytavikMQTTProtocolXmlReaderA {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Defaults apply only when an attribute is absent. A present but empty string attribute
        /// overwrites its default with "", while numeric fields and most flags check for empty text
        /// and keep their defaults.
        /// </summary>
        public JToken ToView(XmlNode param) {
            log.Debug("将创恒MQTT协议节点转化为创恒MQTT协议视图...");
            JToken protocolJToken = new JObject();
            string address = "127.0.0.1";
            XmlAttribute addressXmlAttribute = param.Attributes["address"];
            if (addressXmlAttribute != null) {
                address = addressXmlAttribute.Value;
            } else {
                log.Warn("无法获取创恒MQTT协议节点的address属性");
            }
            protocolJToken["Address"] = address;
            // The type attribute is inverted. "0" gives AutoGetAddress true, "1" or any other text
            // gives false, and a missing or empty attribute leaves true. The writer encodes it
            // back the same inverted way.
            bool autoGetAddress = true;
            XmlAttribute autoGetAddressXmlAttribute = param.Attributes["type"];
            if (autoGetAddressXmlAttribute != null) {
                string autoGetAddressString = autoGetAddressXmlAttribute.Value;
                if (autoGetAddressString != null && autoGetAddressString.Length > 0) {
                    autoGetAddress = autoGetAddressString == "0";
                } else {
                    log.Warn("无法获取创恒MQTT协议节点的type属性的值的字符串");
                }
            } else {
                log.Warn("无法获取创恒MQTT协议节点的type属性");
            }
            protocolJToken["AutoGetAddress"] = autoGetAddress;
            // Port is kept as text and not parsed, so it is copied into the JSON exactly as
            // written.
            string port = "1883";
            XmlAttribute portXmlAttribute = param.Attributes["port"];
            if (portXmlAttribute != null) {
                port = portXmlAttribute.Value;
            } else {
                log.Warn("无法获取创恒MQTT协议节点的port属性");
            }
            protocolJToken["Port"] = port;
            string deviceId = null;
            XmlAttribute deviceIdXmlAttribute = param.Attributes["device_id"];
            if (deviceIdXmlAttribute != null) {
                deviceId = deviceIdXmlAttribute.Value;
            } else {
                log.Warn("无法获取创恒MQTT协议节点的device_id属性");
            }
            protocolJToken["DeviceId"] = deviceId;
            // timeout and keep_alive both default to 30. A non-numeric value makes int.Parse throw
            // a FormatException out of ToView.
            int timeout = 30;
            XmlAttribute timeoutXmlAttribute = param.Attributes["timeout"];
            if (timeoutXmlAttribute != null) {
                string timeoutString = timeoutXmlAttribute.Value;
                if (timeoutString != null && timeoutString.Length > 0) {
                    timeout = int.Parse(timeoutString);
                } else {
                    log.Warn("无法获取创恒MQTT协议节点的timeout属性的值的字符串");
                }
            } else {
                log.Warn("无法获取创恒MQTT协议节点的timeout属性");
            }
            protocolJToken["Timeout"] = timeout;
            int keepAlive = 30;
            XmlAttribute keepAliveXmlAttribute = param.Attributes["keep_alive"];
            if (keepAliveXmlAttribute != null) {
                string keepAliveString = keepAliveXmlAttribute.Value;
                if (keepAliveString != null && keepAliveString.Length > 0) {
                    keepAlive = int.Parse(keepAliveString);
                } else {
                    log.Warn("无法获取创恒MQTT协议节点的keep_alive属性的值的字符串");
                }
            } else {
                log.Warn("无法获取创恒MQTT协议节点的keep_alive属性");
            }
            protocolJToken["KeepAlive"] = keepAlive;
            // session and reconnect default to true. They turn false only for a non-empty value
            // other than "1".
            bool session = true;
            XmlAttribute sessionXmlAttribute = param.Attributes["session"];
            if (sessionXmlAttribute != null) {
                string sessionString = sessionXmlAttribute.Value;
                if(sessionString != null && sessionString.Length > 0) {
                    session = sessionString == "1";
                } else {
                    log.Warn("无法获取创恒MQTT协议节点的session属性的值的字符串");
                }
            } else {
                log.Warn("无法获取创恒MQTT协议节点的session属性");
            }
            protocolJToken["Session"] = session;
            bool reconnect = true;
            XmlAttribute reconnectXmlAttribute = param.Attributes["reconnect"];
            if (reconnectXmlAttribute != null) {
                string reconnectString = reconnectXmlAttribute.Value;
                if(reconnectString != null && reconnectString.Length > 0) {
                    reconnect = reconnectString == "1";
                } else {
                    log.Warn("无法获取创恒MQTT协议节点的reconnect属性的值的字符串");
                }
            } else {
                log.Warn("无法获取创恒MQTT协议节点的reconnect属性");
            }
            protocolJToken["Reconnect"] = reconnect;
            // inflight defaults to 20 and is parsed the same way as timeout.
            int inflight = 20;
            XmlAttribute inflightXmlAttribute = param.Attributes["inflight"];
            if (inflightXmlAttribute != null) {
                string inflightString = inflightXmlAttribute.Value;
                if(inflightString != null && inflightString.Length > 0) {
                    inflight = int.Parse(inflightString);
                } else {
                    log.Warn("无法获取创恒MQTT协议节点的inflight属性的值的字符串");
                }
            } else {
                log.Warn("无法获取创恒MQTT协议节点的inflight属性");
            }
            protocolJToken["Inflight"] = inflight;
            // version stays text, default "v5", and is not checked against any list of allowed
            // values.
            string version = "v5";
            XmlAttribute versionXmlAttribute = param.Attributes["version"];
            if (versionXmlAttribute != null) {
                version = versionXmlAttribute.Value;
            } else {
                log.Warn("无法获取创恒MQTT协议节点的version属性");
            }
            protocolJToken["Version"] = version;
            // user_enable is only a flag. user_name and password are read on their own regardless
            // of it, and each defaults to null when absent.
            bool userEnable = false;
            XmlAttribute userEnableXmlAttribute = param.Attributes["user_enable"];
            if (userEnableXmlAttribute != null) {
                string userEnableString = userEnableXmlAttribute.Value;
                if(userEnableString != null && userEnableString.Length > 0) {
                    userEnable = userEnableString == "1";
                } else {
                    log.Warn("无法获取创恒MQTT协议节点的user_enable属性的值的字符串");
                }
            } else {
                log.Warn("无法获取创恒MQTT协议节点的user_enable属性");
            }
            protocolJToken["UserEnable"] = userEnable;
            string userName = null;
            XmlAttribute userNameXmlAttribute = param.Attributes["user_name"];
            if (userNameXmlAttribute != null) {
                userName = userNameXmlAttribute.Value;
            } else {
                log.Warn("无法获取创恒MQTT协议节点的user_name属性");
            }
            protocolJToken["UserName"] = userName;
            string password = null;
            XmlAttribute passwordXmlAttribute = param.Attributes["password"];
            if (passwordXmlAttribute != null) {
                password = passwordXmlAttribute.Value;
            } else {
                log.Warn("无法获取创恒MQTT协议节点的password属性");
            }
            protocolJToken["Password"] = password;
            // ca_enable works like user_enable. The protocol name and the three file paths are
            // read whether the flag is on or off.
            bool caEnable = false;
            XmlAttribute caEnableXmlAttribute = param.Attributes["ca_enable"];
            if (caEnableXmlAttribute != null) {
                string caEnableString = caEnableXmlAttribute.Value;
                if(caEnableString != null && caEnableString.Length > 0) {
                    caEnable = caEnableString == "1";
                } else {
                    log.Warn("无法获取创恒MQTT协议节点的ca_enable属性的值的字符串");
                }
            } else {
                log.Warn("无法获取创恒MQTT协议节点的ca_enable属性");
            }
            protocolJToken["CAEnable"] = caEnable;
            string protocol = "tlsv1.2";
            XmlAttribute protocolXmlAttribute = param.Attributes["protocol"];
            if (protocolXmlAttribute != null) {
                protocol = protocolXmlAttribute.Value;
            } else {
                log.Warn("无法获取创恒MQTT协议节点的protocol属性");
            }
            protocolJToken["Protocol"] = protocol;
            string caFile = null;
            XmlAttribute caFileXmlAttribute = param.Attributes["ca_file"];
            if(caFileXmlAttribute != null) {
                caFile = caFileXmlAttribute.Value;
            } else {
                log.Warn("无法获取创恒MQTT协议节点的ca_file属性");
            }
            protocolJToken["CAFile"] = caFile;
            string certFile = null;
            XmlAttribute certFileXmlAttribute = param.Attributes["cert_file"];
            if (certFileXmlAttribute != null) {
                certFile = certFileXmlAttribute.Value;
            } else {
                log.Warn("无法获取创恒MQTT协议节点的cert_file属性");
            }
            protocolJToken["CertFile"] = certFile;
            string keyFile = null;
            XmlAttribute keyFileXmlAttribute = param.Attributes["key_file"];
            if (keyFileXmlAttribute != null) {
                keyFile = keyFileXmlAttribute.Value;
            } else {
                log.Warn("无法获取创恒MQTT协议节点的key_file属性");
            }
            protocolJToken["KeyFile"] = keyFile;
            // The default history topic is a format template with {0} and {1} placeholders. This
            // method stores it as is and does not fill them in.
            string historyTopic = "/sytavik/{0}/{1}/history_data";
            XmlAttribute historyTopicXmlAttribute = param.Attributes["history_topic"];
            if (historyTopicXmlAttribute != null) {
                historyTopic = historyTopicXmlAttribute.Value;
            } else {
                log.Warn("无法获取创恒MQTT协议节点的history_topic属性");
            }
            protocolJToken["HistoryTopic"] = historyTopic;
            // single_tab_max defaults to 100 and is parsed the same way as timeout.
            int singleTabMax = 100;
            XmlAttribute singleTabMaxXmlAttribute = param.Attributes["single_tab_max"];
            if (singleTabMaxXmlAttribute != null) {
                string singleTabMaxString = singleTabMaxXmlAttribute.Value;
                if(singleTabMaxString != null && singleTabMaxString.Length > 0) {
                    singleTabMax = int.Parse(singleTabMaxString);
                } else {
                    log.Warn("无法获取创恒MQTT协议节点的single_tab_max属性的值的字符串");
                }
            } else {
                log.Warn("无法获取创恒MQTT协议节点的single_tab_max属性");
            }
            protocolJToken["SingleTabMax"] = singleTabMax;
            // QoS stays a string defaulting to "2", unlike the integer fields.
            string qos = "2";
            XmlAttribute qosXmlAttribute = param.Attributes["qos"];
            if (qosXmlAttribute != null) {
                qos = qosXmlAttribute.Value;
            } else {
                log.Warn("无法获取创恒MQTT协议节点的qos属性");
            }
            protocolJToken["QoS"] = qos;
            // retain has no empty-value check. An absent attribute gives true, but retain="" gives
            // false because "" is not "1".
            bool retain = true;
            XmlAttribute retainXmlAttribute = param.Attributes["retain"];
            if (retainXmlAttribute != null) {
                string retainString = retainXmlAttribute.Value;
                retain = retainString == "1";
            } else {
                log.Warn("无法获取创恒MQTT协议节点的retain属性");
            }
            protocolJToken["Retain"] = retain;
            log.Debug("转化完成");
            return protocolJToken;
        }
    }
}
