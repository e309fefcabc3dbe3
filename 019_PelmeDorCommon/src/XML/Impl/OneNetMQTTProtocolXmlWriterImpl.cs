/*
 * Builds the XML form of a protocol view: timing attributes are set on the given parent element,
 * and a new ARG element carrying connection and credential attributes is created and returned. The
 * returned ARG element is not attached to parentNode, so the caller must append it. ExpireTime is
 * turned from local time text back into seconds since the epoch, mirroring the XML reader. That
 * converted value is also written into protocolJToken, so the caller's view changes.
 */
using System;
using Mimevan.Tools.Bus.Local;
using System.Xml;
using Newtonsoft.Json.Linq;
using NLog;
using System.Globalization;

namespace PelmeDor.Common.XML.Impl {

    /// <summary>
    /// 中国移动MQTT协议XML节点服务接口
    /// </summary>
    [AppService(Name = "OneNetMQTTProtocolXmlWriter", Type = typeof(IOneNetMQTTProtocolXmlWriter))]
    public class OneNetMQTTProtocolXmlWriterImpl : IOneNetMQTTProtocolXmlWriter {

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将中国移动MQTT协议视图转化为中国移动MQTT协议节点
        /// </summary>
        /// <param name="doc">XML节点的Document</param>
        /// <param name="parentNode">XML节点的父节点</param>
        /// <param name="protocolJToken">中国移动MQTT协议视图</param>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken protocolJToken) {
            log.Debug("将中国移动MQTT协议视图转化为中国移动MQTT协议节点...");
            // Value<string> turns JSON integers into text, so 10 becomes "10"; missing keys give
            // null.
            string KeepAlive = protocolJToken.Value<string>("KeepAlive");
            string upMinTime = protocolJToken.Value<string>("UpDataMinTimeout");
            string upMaxTime = protocolJToken.Value<string>("UpDataMaxTimeout");
            string productKey = protocolJToken.Value<string>("ProductKey");
            string deviceName = protocolJToken.Value<string>("DeviceName");
            string deviceSecret = protocolJToken.Value<string>("DeviceSecret");
            string expireTime = protocolJToken.Value<string>("ExpireTime");
            //转化为实际秒数
            if(expireTime != null && expireTime.Length > 0) {
                DateTimeFormatInfo inputDateTimeFormatInfo = new DateTimeFormatInfo();
                inputDateTimeFormatInfo.FullDateTimePattern = "yyyy-MM-dd HH:mm:ss";
                DateTime expireDateTime = default(DateTime);
                // Text that does not parse leaves ExpireTime unchanged, and it is written to the
                // attribute as given.
                if(DateTime.TryParse(expireTime, inputDateTimeFormatInfo, DateTimeStyles.AssumeLocal, out expireDateTime)) {
                    DateTime originTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
                    // Example: a time one day after the local-time epoch gives 86400 seconds.
                    TimeSpan toExpireTime = expireDateTime - originTime;
                    double toExpireTimeSeconds = toExpireTime.TotalSeconds;
                    // Convert.ToInt64 rounds to the nearest whole second; since the input format
                    // has whole seconds, normally no fraction remains.
                    expireTime = Convert.ToInt64(toExpireTimeSeconds).ToString();
                    protocolJToken["ExpireTime"] = expireTime;
                }
            }
            //初始化协议属性
            XmlAttribute keepAliveAttribute = doc.CreateAttribute("keepalive");
            keepAliveAttribute.Value = KeepAlive;
            // Attributes.Append replaces an attribute of the same name already on parentNode, so
            // calling this twice on one element does not duplicate attributes.
            parentNode.Attributes.Append(keepAliveAttribute);
            XmlAttribute dataMinTimeAttribute = doc.CreateAttribute("dataMinTime");
            // dataMinTime and dataMaxTime always get fixed values rather than values from the
            // view, and the reader never reads them.
            dataMinTimeAttribute.Value = "1";
            parentNode.Attributes.Append(dataMinTimeAttribute);
            XmlAttribute dataMaxTimeAttribute = doc.CreateAttribute("dataMaxTime");
            dataMaxTimeAttribute.Value = "3";
            parentNode.Attributes.Append(dataMaxTimeAttribute);
            XmlAttribute upMinTimeAttribute = doc.CreateAttribute("upMinTime");
            upMinTimeAttribute.Value = upMinTime;
            parentNode.Attributes.Append(upMinTimeAttribute);
            XmlAttribute upMaxTimeAttribute = doc.CreateAttribute("upMaxTime");
            upMaxTimeAttribute.Value = upMaxTime;
            parentNode.Attributes.Append(upMaxTimeAttribute);
            //初始化协议参数节点
            XmlNode paramNode = doc.CreateElement("ARG");
            XmlAttribute serverUrlAttribute = doc.CreateAttribute("server_url");
            serverUrlAttribute.Value = "183.230.40.16";
            paramNode.Attributes.Append(serverUrlAttribute);
            XmlAttribute portAttribute = doc.CreateAttribute("port");
            portAttribute.Value = "8883";
            paramNode.Attributes.Append(portAttribute);
            XmlAttribute clientIdAttribute = doc.CreateAttribute("client_id");
            // client_id reuses the device name.
            clientIdAttribute.Value = deviceName;
            paramNode.Attributes.Append(clientIdAttribute);
            XmlAttribute userNameAttribute = doc.CreateAttribute("user_name");
            // user_name, password and product_secret are always written empty.
            userNameAttribute.Value = "";
            paramNode.Attributes.Append(userNameAttribute);
            XmlAttribute passwordAttribute = doc.CreateAttribute("password");
            passwordAttribute.Value = "";
            paramNode.Attributes.Append(passwordAttribute);
            XmlAttribute caFileAttribute = doc.CreateAttribute("ca_file");
            caFileAttribute.Value = "/etc/sytavik/cert/certificate.pem";
            paramNode.Attributes.Append(caFileAttribute);
            XmlAttribute productKeyAttribute = doc.CreateAttribute("product_key");
            productKeyAttribute.Value = productKey;
            paramNode.Attributes.Append(productKeyAttribute);
            XmlAttribute productSecretAttribute = doc.CreateAttribute("product_secret");
            productSecretAttribute.Value = "";
            paramNode.Attributes.Append(productSecretAttribute);
            XmlAttribute deviceNameAttribute = doc.CreateAttribute("device_name");
            deviceNameAttribute.Value = deviceName;
            paramNode.Attributes.Append(deviceNameAttribute);
            XmlAttribute deviceSecretAttribute = doc.CreateAttribute("device_secret");
            // DeviceSecret is written exactly as found in the view; nothing is decrypted here, so
            // the caller decides whether plain or encrypted text goes into the XML.
            deviceSecretAttribute.Value = deviceSecret;
            paramNode.Attributes.Append(deviceSecretAttribute);
            XmlAttribute versionAttribute = doc.CreateAttribute("version");
            versionAttribute.Value = "2018-10-31";
            paramNode.Attributes.Append(versionAttribute);
            XmlAttribute expireTimeAttribute = doc.CreateAttribute("expire_time");
            expireTimeAttribute.Value = expireTime;
            paramNode.Attributes.Append(expireTimeAttribute);
            XmlAttribute geolocationAttribute = doc.CreateAttribute("geolocation");
            geolocationAttribute.Value = "0";
            paramNode.Attributes.Append(geolocationAttribute);
            log.Debug("转化完成");
            // Only the ARG element is returned; the timing attributes already live on parentNode.
            return paramNode;
        }
    }
}
