/*
 * Writes a JSON protocol view back to XML, the reverse of AliyunMQTTProtocolXmlReaderImpl. The
 * five timing values become attributes appended straight onto parentNode, while the device
 * settings go into a new ARG element that is returned. That element is created through doc but is
 * not inserted into parentNode or anywhere else here, so it appears in the document only once it
 * is added to a node.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    /// <summary>
    /// 阿里云MQTT协议XML文件写入器实现类
    /// <para>用于将阿里云MQTT协议视图转化为阿里云MQTT协议节点</para>
    /// </summary>
    [AppService(Name = "AliyunMQTTProtocolXmlWriter", Type = typeof(IAliyunMQTTProtocolXmlWriter))]
    public class AliyunMQTTProtocolXmlWriterImpl : IAliyunMQTTProtocolXmlWriter
    {
        /// <summary>
        /// 日志管理器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将阿里云MQTT协议视图转化为阿里云MQTT协议节点
        /// </summary>
        /// <param name="doc">XML文件对象</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="protocolJToken">协议视图</param>
        /// <returns>协议节点</returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken protocolJToken)
        {
            log.Debug("将阿里云MQTT协议视图转化为阿里云MQTT协议节点...");
            //从协议视图获取参数
            string keepAliveString = protocolJToken.Value<string>("KeepAlive");
            string dataMinTimeString = protocolJToken.Value<string>("SaveDataMinTimeout");
            string dataMaxTimeString = protocolJToken.Value<string>("SaveDataMaxTimeout");
            string upMinTimeString = protocolJToken.Value<string>("UpDataMinTimeout");
            string upMaxTimeString = protocolJToken.Value<string>("UpDataMaxTimeout");
            string productKey = protocolJToken.Value<string>("ProductKey");
            string deviceName = protocolJToken.Value<string>("DeviceName");
            string deviceSecret = protocolJToken.Value<string>("DeviceSecret");
            // Geolocation is read as a bool and later written as "1" or "0", the only form the
            // reader maps back to true.
            bool geolocation = protocolJToken.Value<bool>("Geolocation");
            //写入MQTT节点属性
            XmlAttribute keepAliveAttribute = doc.CreateAttribute("keepalive");
            keepAliveAttribute.Value = keepAliveString;
            // The attributes are created through doc, so parentNode must belong to the same
            // document; it plays the part of the MQTT element whose attributes the reader parses.
            parentNode.Attributes.Append(keepAliveAttribute);
            XmlAttribute dataMinTimeAttribute = doc.CreateAttribute("dataMinTime");
            dataMinTimeAttribute.Value = dataMinTimeString;
            parentNode.Attributes.Append(dataMinTimeAttribute);
            XmlAttribute dataMaxTimeAttribute = doc.CreateAttribute("dataMaxTime");
            dataMaxTimeAttribute.Value = dataMaxTimeString;
            parentNode.Attributes.Append(dataMaxTimeAttribute);
            XmlAttribute upMinTimeAttribute = doc.CreateAttribute("upMinTime");
            upMinTimeAttribute.Value = upMinTimeString;
            parentNode.Attributes.Append(upMinTimeAttribute);
            XmlAttribute upMaxTimeAttribute = doc.CreateAttribute("upMaxTime");
            upMaxTimeAttribute.Value = upMaxTimeString;
            parentNode.Attributes.Append(upMaxTimeAttribute);
            //创建阿里云MQTT参数节点
            XmlNode aliyunMQTTARGElement = doc.CreateElement("ARG");
            XmlAttribute serverUrlAttribute = doc.CreateAttribute("server_url");
            serverUrlAttribute.Value = "";
            aliyunMQTTARGElement.Attributes.Append(serverUrlAttribute);
            XmlAttribute portAttribute = doc.CreateAttribute("port");
            portAttribute.Value = "";
            aliyunMQTTARGElement.Attributes.Append(portAttribute);
            XmlAttribute clientIdAttribute = doc.CreateAttribute("client_id");
            clientIdAttribute.Value = "";
            aliyunMQTTARGElement.Attributes.Append(clientIdAttribute);
            XmlAttribute userNameAttribute = doc.CreateAttribute("user_name");
            userNameAttribute.Value = "";
            aliyunMQTTARGElement.Attributes.Append(userNameAttribute);
            XmlAttribute passwordAttribute = doc.CreateAttribute("password");
            passwordAttribute.Value = "";
            aliyunMQTTARGElement.Attributes.Append(passwordAttribute);
            XmlAttribute caFileAttribute = doc.CreateAttribute("ca_file");
            caFileAttribute.Value = "";
            aliyunMQTTARGElement.Attributes.Append(caFileAttribute);
            XmlAttribute productKeyAttribute = doc.CreateAttribute("product_key");
            // Only product_key, device_name, device_secret and geolocation carry data from the
            // view, matching the four ARG attributes the reader reads.
            productKeyAttribute.Value = productKey;
            aliyunMQTTARGElement.Attributes.Append(productKeyAttribute);
            XmlAttribute productSecretAttribute = doc.CreateAttribute("product_secret");
            productSecretAttribute.Value = "";
            aliyunMQTTARGElement.Attributes.Append(productSecretAttribute);
            XmlAttribute deviceNameAttribute = doc.CreateAttribute("device_name");
            deviceNameAttribute.Value = deviceName;
            aliyunMQTTARGElement.Attributes.Append(deviceNameAttribute);
            XmlAttribute deviceSecretAttribute = doc.CreateAttribute("device_secret");
            deviceSecretAttribute.Value = deviceSecret;
            aliyunMQTTARGElement.Attributes.Append(deviceSecretAttribute);
            XmlAttribute versionAttribute = doc.CreateAttribute("version");
            versionAttribute.Value = "";
            aliyunMQTTARGElement.Attributes.Append(versionAttribute);
            XmlAttribute expireTimeAttribute = doc.CreateAttribute("expire_time");
            expireTimeAttribute.Value = "";
            aliyunMQTTARGElement.Attributes.Append(expireTimeAttribute);
            XmlAttribute geolocationAttribute = doc.CreateAttribute("geolocation");
            // true becomes "1" and false "0", so reading this back with the reader restores the
            // same bool.
            geolocationAttribute.Value = geolocation ? "1" : "0";
            aliyunMQTTARGElement.Attributes.Append(geolocationAttribute);
            log.Debug("转化完成");
            // Calling ToNode again on the same parentNode appends the timing attributes once more;
            // Attributes.Append removes an existing attribute with the same name before adding the
            // new one.
            return aliyunMQTTARGElement;
        }
    }
}
