/*
 * This code builds one ARG element from the JSON protocol object, writing each property back to
 * the XML attribute the protocol reader takes it from. Booleans become "1" or "0", except
 * AutoGetAddress, which is inverted. Numeric properties are read as strings, so a Timeout of 30 is
 * written as "30". Each attribute is appended in a fixed order whether or not its property is
 * present. The element is created by doc but not inserted into it here.
 */
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.XML.Impl {
    /// <summary>
    /// 创恒MQTT协议XML写入器实现
    /// </summary>
    [AppService(Name = "SytavikMQTTProtocolXmlWriterA", Type = typeof(ISytavikMQTTProtocolXmlWriterA))]
    public class SytavikMQTTProtocolXmlWriterAImpl : ISytavikMQTTProtocolXmlWriterA {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Property names are looked up with exact case and must match the reader's output. For
        /// example, a key "address" instead of "Address" does not supply the address value.
        /// </summary>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken protocolJToken) {
            log.Debug("将创恒MQTT协议视图转化为创恒MQTT协议节点...");
            XmlNode argXmlNode = doc.CreateElement("ARG");
            string address = protocolJToken.Value<string>("Address");
            XmlAttribute addressXmlAttribute = doc.CreateAttribute("address");
            addressXmlAttribute.Value = address;
            argXmlNode.Attributes.Append(addressXmlAttribute);
            // AutoGetAddress true writes type="0" and false writes type="1". Reading type="0" back
            // gives true, so a round trip keeps the value.
            bool autoGetAddress = protocolJToken.Value<bool>("AutoGetAddress");
            XmlAttribute autoGetAddressXmlAttribute = doc.CreateAttribute("type");
            autoGetAddressXmlAttribute.Value = autoGetAddress ? "0" : "1";
            argXmlNode.Attributes.Append(autoGetAddressXmlAttribute);
            string port = protocolJToken.Value<string>("Port");
            XmlAttribute portXmlAttribute = doc.CreateAttribute("port");
            portXmlAttribute.Value = port;
            argXmlNode.Attributes.Append(portXmlAttribute);
            string deviceId = protocolJToken.Value<string>("DeviceId");
            XmlAttribute deviceIdXmlAttribute = doc.CreateAttribute("device_id");
            deviceIdXmlAttribute.Value = deviceId;
            argXmlNode.Attributes.Append(deviceIdXmlAttribute);
            // Timeout, KeepAlive, Inflight and SingleTabMax are integers in the reader's JSON but
            // are read here as strings, giving their decimal text; for example, Inflight 20 is
            // written as inflight="20".
            string timeout = protocolJToken.Value<string>("Timeout");
            XmlAttribute timeoutXmlAttribute = doc.CreateAttribute("timeout");
            timeoutXmlAttribute.Value = timeout;
            argXmlNode.Attributes.Append(timeoutXmlAttribute);
            string keepAlive = protocolJToken.Value<string>("KeepAlive");
            XmlAttribute keepAliveXmlAttribute = doc.CreateAttribute("keep_alive");
            keepAliveXmlAttribute.Value = keepAlive;
            argXmlNode.Attributes.Append(keepAliveXmlAttribute);
            bool session = protocolJToken.Value<bool>("Session");
            XmlAttribute sessionXmlAttribute = doc.CreateAttribute("session");
            sessionXmlAttribute.Value = session ? "1" : "0";
            argXmlNode.Attributes.Append(sessionXmlAttribute);
            bool reconnect = protocolJToken.Value<bool>("Reconnect");
            XmlAttribute reconnectXmlAttribute = doc.CreateAttribute("reconnect");
            reconnectXmlAttribute.Value = reconnect ? "1" : "0";
            argXmlNode.Attributes.Append(reconnectXmlAttribute);
            string inflight = protocolJToken.Value<string>("Inflight");
            XmlAttribute inflightXmlAttribute = doc.CreateAttribute("inflight");
            inflightXmlAttribute.Value = inflight;
            argXmlNode.Attributes.Append(inflightXmlAttribute);
            string version = protocolJToken.Value<string>("Version");
            XmlAttribute versionXmlAttribute = doc.CreateAttribute("version");
            versionXmlAttribute.Value = version;
            argXmlNode.Attributes.Append(versionXmlAttribute);
            bool userEnable = protocolJToken.Value<bool>("UserEnable");
            XmlAttribute userEnableXmlAttribute = doc.CreateAttribute("user_enable");
            userEnableXmlAttribute.Value = userEnable ? "1" : "0";
            argXmlNode.Attributes.Append(userEnableXmlAttribute);
            // UserName and Password are written whether or not UserEnable is set, mirroring the
            // reader, which reads them independently.
            string userName = protocolJToken.Value<string>("UserName");
            XmlAttribute userNameXmlAttribute = doc.CreateAttribute("user_name");
            userNameXmlAttribute.Value = userName;
            argXmlNode.Attributes.Append(userNameXmlAttribute);
            string password = protocolJToken.Value<string>("Password");
            XmlAttribute passwordXmlAttribute = doc.CreateAttribute("password");
            passwordXmlAttribute.Value = password;
            argXmlNode.Attributes.Append(passwordXmlAttribute);
            bool caEnable = protocolJToken.Value<bool>("CAEnable");
            XmlAttribute caEnableXmlAttribute = doc.CreateAttribute("ca_enable");
            caEnableXmlAttribute.Value = caEnable ? "1" : "0";
            argXmlNode.Attributes.Append(caEnableXmlAttribute);
            string protocol = protocolJToken.Value<string>("Protocol");
            XmlAttribute protocolXmlAttribute = doc.CreateAttribute("protocol");
            protocolXmlAttribute.Value = protocol;
            argXmlNode.Attributes.Append(protocolXmlAttribute);
            // The CA, certificate and key file paths are written regardless of CAEnable.
            string caFile = protocolJToken.Value<string>("CAFile");
            XmlAttribute caFileXmlAttribute = doc.CreateAttribute("ca_file");
            caFileXmlAttribute.Value = caFile;
            argXmlNode.Attributes.Append(caFileXmlAttribute);
            string certFile = protocolJToken.Value<string>("CertFile");
            XmlAttribute certFileXmlAttribute = doc.CreateAttribute("cert_file");
            certFileXmlAttribute.Value = certFile;
            argXmlNode.Attributes.Append(certFileXmlAttribute);
            string keyFile = protocolJToken.Value<string>("KeyFile");
            XmlAttribute keyFileXmlAttribute = doc.CreateAttribute("key_file");
            keyFileXmlAttribute.Value = keyFile;
            argXmlNode.Attributes.Append(keyFileXmlAttribute);
            // HistoryTopic is written as stored, so an unfilled template keeps its {0} and {1}
            // placeholders in the XML.
            string historyTopic = protocolJToken.Value<string>("HistoryTopic");
            XmlAttribute historyTopicXmlAttribute = doc.CreateAttribute("history_topic");
            historyTopicXmlAttribute.Value = historyTopic;
            argXmlNode.Attributes.Append(historyTopicXmlAttribute);
            string singleTabMax = protocolJToken.Value<string>("SingleTabMax");
            XmlAttribute singleTabMaxXmlAttribute = doc.CreateAttribute("single_tab_max");
            singleTabMaxXmlAttribute.Value = singleTabMax;
            argXmlNode.Attributes.Append(singleTabMaxXmlAttribute);
            string qos = protocolJToken.Value<string>("QoS");
            XmlAttribute qosXmlAttribute = doc.CreateAttribute("qos");
            qosXmlAttribute.Value = qos;
            argXmlNode.Attributes.Append(qosXmlAttribute);
            // Retain is written as "1" or "0". The reader maps "1" back to true and "0" to false,
            // so the value survives a round trip.
            bool retain = protocolJToken.Value<bool>("Retain");
            XmlAttribute retainXmlAttribute = doc.CreateAttribute("retain");
            retainXmlAttribute.Value = retain ? "1" : "0";
            argXmlNode.Attributes.Append(retainXmlAttribute);
            log.Debug("转化完成");
            return argXmlNode;
        }
    }
}
