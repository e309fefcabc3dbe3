/*
 * Builds one config XML element from a JSON object of MQTT connection settings, grouping the
 * settings into broker, general, user and ca child elements, appended in that order. Each setting
 * is read by key with JToken.Value: a missing string key gives null and a missing bool key gives
 * false. Each value is written as one attribute. Strings are copied unchanged and booleans become
 * "true" or "false". The one exception is AutoGetAddress, which becomes a type attribute of "0" or
 * "1". The element is created through doc and returned without being attached to parentNode.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    /// <summary>
    /// MQTT协议XML片段生成服务实现类
    /// </summary>
    [AppServiceAttribute(Name = "SytavikMQTTProtocolXmlWriterB", Type = typeof(ISytavikMQTTProtocolXmlWriterB))]
    public class SytavikMQTTProtocolXmlWriterBImpl : ISytavikMQTTProtocolXmlWriterB
    {
        /// <summary>
        /// Static logger used only for debug trace lines.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将MQTT协议视图转化为MQTT协议节点
        /// </summary>
        /// <param name="doc">文档对象</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="protocolJToken">MQTT协议视图</param>
        /// <returns>MQTT协议节点</returns>
        public XmlNode ToNode( XmlDocument doc, XmlNode parentNode, JToken protocolJToken )
        {
            log.Debug("将云帆MQTT协议视图转化为云帆MQTT协议节点...");
            // Root element of the returned fragment. Each section below is fully filled before it
            // is appended as a child.
            XmlNode node = doc.CreateElement("config");

            // The broker section holds the connection target: address, port, id and type.
            XmlNode brokerNode = doc.CreateElement("broker");
            string address = protocolJToken.Value<string>("Address");
            XmlAttribute addressAttr = doc.CreateAttribute("address");
            addressAttr.Value = address;
            brokerNode.Attributes.Append(addressAttr);
            // Port is read as a string, so a JSON number 1883 becomes the text "1883".
            string port = protocolJToken.Value<string>("Port");
            XmlAttribute portAttr = doc.CreateAttribute("port");
            portAttr.Value = port;
            brokerNode.Attributes.Append(portAttr);
            string id = protocolJToken.Value<string>("DeviceId");
            XmlAttribute idAttr = doc.CreateAttribute("id");
            idAttr.Value = id;
            brokerNode.Attributes.Append(idAttr);
            // The mapping is inverted: AutoGetAddress true gives type "0", while false or a
            // missing key gives "1".
            bool auto = protocolJToken.Value<bool>("AutoGetAddress");
            string type;
            if (auto)
            {
                type = "0";
            }
            else
            {
                type = "1";
            }
            XmlAttribute typeAttr = doc.CreateAttribute("type");
            typeAttr.Value = type;
            brokerNode.Attributes.Append(typeAttr);
            node.AppendChild(brokerNode);

            // The general section carries the session settings: timeout, keep-alive, clean
            // session, reconnect, in-flight limit and protocol version.
            XmlNode generalNode = doc.CreateElement("general");
            string timeout = protocolJToken.Value<string>("Timeout");
            XmlAttribute timeoutAttr = doc.CreateAttribute("connection_timeout");
            timeoutAttr.Value = timeout;
            generalNode.Attributes.Append(timeoutAttr);
            string keepAlive = protocolJToken.Value<string>("KeepAlive");
            XmlAttribute keepAliveAttr = doc.CreateAttribute("keep_alive_interval");
            keepAliveAttr.Value = keepAlive;
            generalNode.Attributes.Append(keepAliveAttr);
            // The Session key is written as clean_session. A missing key gives "false".
            bool session = protocolJToken.Value<bool>("Session");
            XmlAttribute sessionAttr = doc.CreateAttribute("clean_session");
            // Booleans in this fragment are written as "true" or "false", unlike the topic
            // variable attributes, which use "1" or "0".
            sessionAttr.Value = session ? "true" : "false";
            generalNode.Attributes.Append(sessionAttr);
            bool reconnect = protocolJToken.Value<bool>("Reconnect");
            XmlAttribute reconnectAttr = doc.CreateAttribute("auto_reconnect");
            reconnectAttr.Value = reconnect ? "true" : "false";
            generalNode.Attributes.Append(reconnectAttr);
            string inflight = protocolJToken.Value<string>("Inflight");
            XmlAttribute inflightAttr = doc.CreateAttribute("max_inflight");
            inflightAttr.Value = inflight;
            generalNode.Attributes.Append(inflightAttr);
            // Version is copied as text without any check against allowed MQTT versions.
            string version = protocolJToken.Value<string>("Version");
            XmlAttribute versionAttr = doc.CreateAttribute("mqtt_version");
            versionAttr.Value = version;
            generalNode.Attributes.Append(versionAttr);
            node.AppendChild(generalNode);

            // The user section holds the enable flag, name and password. Each is copied as given,
            // so a missing key yields a null value.
            XmlNode userNode = doc.CreateElement("user");
            bool userEnable = protocolJToken.Value<bool>("UserEnable");
            XmlAttribute userEnableAttr = doc.CreateAttribute("enable");
            userEnableAttr.Value = userEnable ? "true" : "false";
            userNode.Attributes.Append(userEnableAttr);
            string userName = protocolJToken.Value<string>("UserName");
            XmlAttribute userNameAttr = doc.CreateAttribute("name");
            userNameAttr.Value = userName;
            userNode.Attributes.Append(userNameAttr);
            string password = protocolJToken.Value<string>("Password");
            XmlAttribute passwordAttr = doc.CreateAttribute("password");
            passwordAttr.Value = password;
            userNode.Attributes.Append(passwordAttr);
            node.AppendChild(userNode);

            // The ca section holds the TLS settings: enable, protocol and the three file paths.
            // The paths are written as given, and nothing checks that the files exist.
            XmlNode caNode = doc.CreateElement("ca");
            bool caEnable = protocolJToken.Value<bool>("CAEnable");
            XmlAttribute caEnableAttr = doc.CreateAttribute("enable");
            caEnableAttr.Value = caEnable ? "true" : "false";
            caNode.Attributes.Append(caEnableAttr);
            string protocol = protocolJToken.Value<string>("Protocol");
            XmlAttribute protocolAttr = doc.CreateAttribute("protocol");
            protocolAttr.Value = protocol;
            caNode.Attributes.Append(protocolAttr);
            string caFile = protocolJToken.Value<string>("CAFile");
            XmlAttribute caFileAttr = doc.CreateAttribute("ca_file");
            caFileAttr.Value = caFile;
            caNode.Attributes.Append(caFileAttr);
            string certFile = protocolJToken.Value<string>("CertFile");
            XmlAttribute certFileAttr = doc.CreateAttribute("cert_file");
            certFileAttr.Value = certFile;
            caNode.Attributes.Append(certFileAttr);
            string keyFile = protocolJToken.Value<string>("KeyFile");
            XmlAttribute keyFileAttr = doc.CreateAttribute("key_file");
            keyFileAttr.Value = keyFile;
            caNode.Attributes.Append(keyFileAttr);
            // This is the last of the four sections, so ca always follows broker, general and user
            // in the output.
            node.AppendChild(caNode);

            log.Debug("转化完成");
            return node;
        }
    }
}
