/*
 * Turns an MQTT protocol XML element into the JSON view used by the services, with the keys
 * KeepAlive, UpDataMinTimeout, UpDataMaxTimeout, ProductKey, DeviceName, DeviceSecret and
 * ExpireTime. The three timing values come from attributes on the element itself and fall back to
 * 10, 1 and 600 when an attribute is missing or empty. The four credentials come from its ARG
 * child and stay null when absent. ExpireTime is converted from seconds since the epoch into local
 * time text, the inverse of the XML writer.
 */
using System;
using Mimevan.Tools.Bus.Local;
using System.Xml;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.XML.Impl {

    /// <summary>
    /// 中国移动MQTT协议XML节点服务接口
    /// </summary>
    [AppService(Name = "OneNetMQTTProtocolXmlReader", Type = typeof(IOneNetMQTTProtocolXmlReader))]
    public class OneNetMQTTProtocolXmlReaderImpl : IOneNetMQTTProtocolXmlReader {

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将中国移动MQTT协议节点转化为中国移动MQTT协议视图
        /// </summary>
        /// <param name="param">视图中国移动MQTT协议节点</param>
        public JToken ToView(XmlNode param) {
            log.Debug("将中国移动MQTT协议节点转化为中国移动MQTT协议视图...");
            JToken protocolJToken = new JObject();
            //获取KeepAlive属性
            int KeepAlive = 10;//默认值为10
            // Attribute lookup is by exact, case-sensitive name, so an attribute spelled keepAlive
            // would not match.
            XmlAttribute keepAliveAttribute = param.Attributes["keepalive"];
            if(keepAliveAttribute != null) {
                string keepAliveValue = keepAliveAttribute.Value;
                if(keepAliveValue != null && keepAliveValue.Length > 0) {
                    // Convert.ToInt32 throws on non-numeric text such as 10s, so a malformed
                    // attribute aborts the whole conversion instead of falling back to the
                    // default.
                    KeepAlive = Convert.ToInt32 (keepAliveValue);
                } else {
                    log.Warn("无法获取MQTT节点的keepalive属性的值字符串");
                }
            } else {
                log.Warn("无法获取MQTT节点的keepalive属性");
            }
            // Stored as a JSON integer, which the data link service reads back with Value<int>.
            protocolJToken["KeepAlive"] = KeepAlive;
            //获取upMinTime属性
            int UpDataMinTimeout = 1;//默认值为1
            XmlAttribute upMinTimeAttribute = param.Attributes["upMinTime"];
            if(upMinTimeAttribute != null) {
                string upMinTimeValue = upMinTimeAttribute.Value;
                if(upMinTimeValue != null && upMinTimeValue.Length > 0) {
                    UpDataMinTimeout = Convert.ToInt32(upMinTimeValue);
                } else {
                    log.Warn("无法获取MQTT节点的upMinTime属性的值字符串");
                }
            } else {
                log.Warn("无法获取MQTT节点的upMinTime属性");
            }
            protocolJToken["UpDataMinTimeout"] = UpDataMinTimeout;
            //获取upMaxTime属性
            int UpDataMaxTimeout = 600;//默认值为600
            XmlAttribute upMaxTimeAttribute = param.Attributes["upMaxTime"];
            if(upMaxTimeAttribute != null) {
                string upMaxTimeValue = upMaxTimeAttribute.Value;
                if(upMaxTimeValue != null && upMaxTimeValue.Length > 0) {
                    UpDataMaxTimeout = Convert.ToInt32(upMaxTimeValue);
                } else {
                    log.Warn("无法获取MQTT节点的upMaxTime属性的值字符串");
                }
            } else {
                log.Warn("无法获取MQTT节点的upMaxTime属性");
            }
            protocolJToken["UpDataMaxTimeout"] = UpDataMaxTimeout;
            //初始化参数信息
            String productKey = null;
            String deviceName = null;
            String deviceSecret = null;
            String expireTime = null;
            //解析参数节点
            XmlNode paramNode = param.SelectSingleNode("ARG");
            if(paramNode != null) {
                XmlAttribute productKeyAttribute = paramNode.Attributes["product_key"];
                if(productKeyAttribute != null) {
                    // An attribute that is present but empty is kept as an empty string, unlike
                    // the timing values.
                    productKey = productKeyAttribute.Value;
                } else {
                    log.Warn("无法获取MQTT参数节点的product_key属性");
                }
                XmlAttribute deviceNameAttribute = paramNode.Attributes["device_name"];
                if(deviceNameAttribute != null) {
                    deviceName = deviceNameAttribute.Value;
                } else {
                    log.Warn("无法获取MQTT参数节点的device_name属性");
                }
                XmlAttribute deviceSecretAttribute = paramNode.Attributes["device_secret"];
                if(deviceSecretAttribute != null) {
                    deviceSecret = deviceSecretAttribute.Value;
                } else {
                    log.Warn("无法获取MQTT参数节点的device_secret属性");
                }
                XmlAttribute expireTimeAttribute = paramNode.Attributes["expire_time"];
                if(expireTimeAttribute != null) {
                    expireTime = expireTimeAttribute.Value;
                } else {
                    log.Warn("无法获取MQTT参数节点的expire_time属性");
                }
            } else {
                log.Warn("无法获取MQTT参数节点");
            }
            //秒转化为时间
            if(expireTime != null && expireTime.Length > 0) {
                double lTime = double.Parse(expireTime);
                TimeSpan toNow = TimeSpan.FromSeconds(lTime);
                // Example: 86400 seconds gives the epoch shifted to local time plus one day,
                // written as yyyy-MM-dd HH:mm:ss; the format drops any fraction of a second.
                DateTime originTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
                expireTime = (originTime + toNow).ToString("yyyy-MM-dd HH:mm:ss");
            }
            protocolJToken["ProductKey"] = productKey;
            protocolJToken["DeviceName"] = deviceName;
            protocolJToken["DeviceSecret"] = deviceSecret;
            protocolJToken["ExpireTime"] = expireTime;
            log.Debug("转化完成");
            return protocolJToken;
        }
    }
}
