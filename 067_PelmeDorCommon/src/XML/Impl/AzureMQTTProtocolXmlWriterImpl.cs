/*
 * Writes an MQTT protocol JToken into XML. The timing values become attributes on parentNode, and
 * the connection string goes into a new ARG element, which is returned. Apart from keepalive,
 * upMinTime, upMaxTime and password, every attribute gets a fixed value, mostly an empty string.
 * The names written match those AzureMQTTProtocolXmlReaderImpl.ToView reads, so the output reads
 * back to the same four values once ARG sits under parentNode.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;
using System.Xml;
using PelmeDor;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "AzureMQTTProtocolXmlWriter", Type = typeof(IAzureMQTTProtocolXmlWriter))]
    public class AzureMQTTProtocolXmlWriterImpl : IAzureMQTTProtocolXmlWriter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region IMQTTXmlWriter 成员
        /// <summary>
        ///     将微软MQTT协议视图转换为微软MQTT协议XmlNode
        ///     <para>参数1：XmlDocument</para>
        ///     <para>参数2: 父节点</para>
        ///     <para>参数3: 微软MQTT协议视图</para>
        ///     <para>返回：微软MQTT协议Node</para>
        /// </summary>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken protocolJToken)
        {
            log.Debug("将微软MQTT协议视图转化为微软MQTT协议节点...");
            // Value<String> gives the stored integers as text, so 30 becomes "30"; a missing key
            // yields null.
            String keepAlive = protocolJToken.Value<String>("KeepAlive");
            String upDataMinTimeout = protocolJToken.Value<String>("UpDataMinTimeout");
            String upDataMaxTimeout = protocolJToken.Value<String>("UpDataMaxTimeout");
            String connectionString = protocolJToken.Value<String>("ConnectionString");

            XmlAttribute keepAliveXA = doc.CreateAttribute("keepalive");
            keepAliveXA.Value = keepAlive;
            // XmlAttributeCollection.Append replaces an attribute of the same name, so writing
            // into a node that already has these attributes overwrites them rather than
            // duplicating them.
            parentNode.Attributes.Append(keepAliveXA);

            // dataMinTime and dataMaxTime are always written as the fixed values 1 and 3; the view
            // does not carry them and ToView does not read them.
            XmlAttribute dataMinTimeXA = doc.CreateAttribute("dataMinTime");
            dataMinTimeXA.Value = "1";
            parentNode.Attributes.Append(dataMinTimeXA);

            XmlAttribute dataMaxTimeXA = doc.CreateAttribute("dataMaxTime");
            dataMaxTimeXA.Value = "3";
            parentNode.Attributes.Append(dataMaxTimeXA);

            XmlAttribute upMinTimeXA = doc.CreateAttribute("upMinTime");
            upMinTimeXA.Value = upDataMinTimeout;
            parentNode.Attributes.Append(upMinTimeXA);

            XmlAttribute upMaxTimeXA = doc.CreateAttribute("upMaxTime");
            upMaxTimeXA.Value = upDataMaxTimeout;
            parentNode.Attributes.Append(upMaxTimeXA);


            // ARG is created in doc but not attached to parentNode here; ToView finds it only as a
            // child of the protocol element.
            XmlNode argXN = doc.CreateElement("ARG");

            XmlAttribute server_urlXA = doc.CreateAttribute("server_url");
            server_urlXA.Value = "";
            argXN.Attributes.Append(server_urlXA);

            XmlAttribute portXA = doc.CreateAttribute("port");
            portXA.Value = "";
            argXN.Attributes.Append(portXA);

            XmlAttribute client_idXA = doc.CreateAttribute("client_id");
            client_idXA.Value = "";
            argXN.Attributes.Append(client_idXA);

            XmlAttribute user_nameXA = doc.CreateAttribute("user_name");
            user_nameXA.Value = "";
            argXN.Attributes.Append(user_nameXA);

            // The connection string is stored in the password attribute, which is the attribute
            // ToView reads back.
            XmlAttribute passwordXA = doc.CreateAttribute("password");
            passwordXA.Value = connectionString;
            argXN.Attributes.Append(passwordXA);

            XmlAttribute ca_fileXA = doc.CreateAttribute("ca_file");
            ca_fileXA.Value = "";
            argXN.Attributes.Append(ca_fileXA);

            XmlAttribute product_keyXA = doc.CreateAttribute("product_key");
            product_keyXA.Value = "";
            argXN.Attributes.Append(product_keyXA);

            XmlAttribute product_secretXA = doc.CreateAttribute("product_secret");
            product_secretXA.Value = "";
            argXN.Attributes.Append(product_secretXA);

            XmlAttribute device_nameXA = doc.CreateAttribute("device_name");
            device_nameXA.Value = "";
            argXN.Attributes.Append(device_nameXA);

            XmlAttribute device_secretXA = doc.CreateAttribute("device_secret");
            device_secretXA.Value = "";
            argXN.Attributes.Append(device_secretXA);

            XmlAttribute versionXA = doc.CreateAttribute("version");
            versionXA.Value = "";
            argXN.Attributes.Append(versionXA);

            XmlAttribute expire_timeXA = doc.CreateAttribute("expire_time");
            expire_timeXA.Value = "";
            argXN.Attributes.Append(expire_timeXA);

            XmlAttribute geolocationXA = doc.CreateAttribute("geolocation");
            // geolocation is the only ARG attribute given a fixed value that is not empty.
            geolocationXA.Value = "0";
            argXN.Attributes.Append(geolocationXA);

            log.Debug("转化完成");
            return argXN;
        }
        #endregion
    }
}
