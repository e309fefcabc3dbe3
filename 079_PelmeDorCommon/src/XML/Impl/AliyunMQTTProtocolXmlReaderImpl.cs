/*
 * Builds a JSON protocol view from an XML MQTT node: five timing attributes come from the node
 * itself and the Aliyun device settings from its ARG child. Each attribute is optional; a missing
 * or empty value is logged as a warning and replaced by a default, so the returned object always
 * holds every key. The view's key names differ from the XML names, for example dataMinTime becomes
 * SaveDataMinTimeout, and AliyunMQTTProtocolXmlWriterImpl maps them back.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    /// <summary>
    /// 阿里云MQTT协议XML文件读取器实现类
    /// <para>用于将阿里云MQTT协议节点转化为阿里云MQTT协议视图</para>
    /// </summary>
    [AppService(Name = "AliyunMQTTProtocolXmlReader", Type = typeof(IAliyunMQTTProtocolXmlReader))]
    public class AliyunMQTTProtocolXmlReaderImpl : IAliyunMQTTProtocolXmlReader
    {
        /// <summary>
        /// 日志管理器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将阿里云MQTT协议节点转化为阿里云MQTT协议视图
        /// </summary>
        /// <param name="param">协议节点</param>
        /// <returns>协议视图</returns>
        public JToken ToView(XmlNode param)
        {
            log.Debug("将阿里云MQTT协议节点转化为阿里云MQTT协议视图...");
            // The result is a fresh JObject, so nothing in param is changed.
            JToken protocolJToken = new JObject();
            //获取MQTT保活时间
            int keepalive = 10;
            XmlAttribute keepaliveAttribute = param.Attributes["keepalive"];
            if (keepaliveAttribute != null)
            {
                string keepaliveValueString = keepaliveAttribute.Value;
                if (keepaliveValueString != null && keepaliveValueString.Length > 0)
                {
                    // Convert.ToInt32 throws on text that is not an integer or does not fit in
                    // Int32, so such a value ends the whole conversion instead of falling back to
                    // the default; only an empty string falls back.
                    keepalive = Convert.ToInt32(keepaliveValueString);
                }
                else
                {
                    log.Warn("无法获取MQTT节点的keepalive属性的值字符串");
                }
            }
            else
            {
                log.Warn("无法获取MQTT节点的keepalive属性");
            }
            // The value is stored as a JSON integer; the writer later reads it with Value<string>,
            // which turns 10 into "10".
            protocolJToken["KeepAlive"] = keepalive;
            //获取最小入库时间
            int dataMinTime = 1;
            // Same pattern as keepalive: dataMinTime="5" stores 5 under SaveDataMinTimeout, while
            // dataMinTime="" logs a warning and stores 1.
            XmlAttribute dataMinTimeAttribute = param.Attributes["dataMinTime"];
            if (dataMinTimeAttribute != null)
            {
                string dataMinTimeValueString = dataMinTimeAttribute.Value;
                if (dataMinTimeValueString != null && dataMinTimeValueString.Length > 0)
                {
                    dataMinTime = Convert.ToInt32(dataMinTimeValueString);
                }
                else
                {
                    log.Warn("无法获取MQTT节点的dataMinTime属性的值字符串");
                }
            }
            else
            {
                log.Warn("无法获取MQTT节点的dataMinTime属性");
            }
            protocolJToken["SaveDataMinTimeout"] = dataMinTime;
            //获取最大入库时间
            int dataMaxTime = 600;
            XmlAttribute dataMaxTimeAttribute = param.Attributes["dataMaxTime"];
            if (dataMaxTimeAttribute != null)
            {
                string dataMaxTimeValueString = dataMaxTimeAttribute.Value;
                if (dataMaxTimeValueString != null && dataMaxTimeValueString.Length > 0)
                {
                    dataMaxTime = Convert.ToInt32(dataMaxTimeValueString);
                }
                else
                {
                    log.Warn("无法获取MQTT节点的dataMaxTime属性的值字符串");
                }
            }
            else
            {
                log.Warn("无法获取MQTT节点的dataMaxTime属性");
            }
            protocolJToken["SaveDataMaxTimeout"] = dataMaxTime;
            //获取最小上送时间
            int upMinTime = 1;
            XmlAttribute upMinTimeAttribute = param.Attributes["upMinTime"];
            if (upMinTimeAttribute != null)
            {
                string upMinTimeValueString = upMinTimeAttribute.Value;
                if (upMinTimeValueString != null && upMinTimeValueString.Length > 0)
                {
                    upMinTime = Convert.ToInt32(upMinTimeValueString);
                }
                else
                {
                    log.Warn("无法获取MQTT节点的upMinTime属性的值字符串");
                }
            }
            else
            {
                log.Warn("无法获取MQTT节点的upMinTime属性");
            }
            protocolJToken["UpDataMinTimeout"] = upMinTime;
            //获取最大上送时间
            int upMaxTime = 600;
            XmlAttribute upMaxTimeAttribute = param.Attributes["upMaxTime"];
            if (upMaxTimeAttribute != null)
            {
                string upMaxTimeValueString = upMaxTimeAttribute.Value;
                if (upMaxTimeValueString != null && upMaxTimeValueString.Length > 0)
                {
                    upMaxTime = Convert.ToInt32(upMaxTimeValueString);
                }
                else
                {
                    log.Warn("无法获取MQTT节点的upMaxTime属性的值字符串");
                }
            }
            else
            {
                log.Warn("无法获取MQTT节点的upMaxTime属性");
            }
            protocolJToken["UpDataMaxTimeout"] = upMaxTime;
            //获取阿里云MQTT参数节点
            string productKey = null;
            string deviceName = null;
            string deviceSecret = null;
            bool geolocation = false;
            // SelectSingleNode takes the first child element named ARG; any later ARG elements are
            // ignored.
            XmlNode aliyunMQTTARGElement = param.SelectSingleNode("ARG");
            if (aliyunMQTTARGElement != null)
            {
                // Unlike the timing values, the string attributes are copied as they are, with no
                // check or warning for empty text.
                XmlAttribute productKeyAttribute = aliyunMQTTARGElement.Attributes["product_key"];
                if (productKeyAttribute != null)
                {
                    productKey = productKeyAttribute.Value;
                }
                else
                {
                    log.Warn("无法获取MQTT参数节点的product_key属性");
                }
                XmlAttribute deviceNameAttribute = aliyunMQTTARGElement.Attributes["device_name"];
                if (deviceNameAttribute != null)
                {
                    deviceName = deviceNameAttribute.Value;
                }
                else
                {
                    log.Warn("无法获取MQTT参数节点的device_name属性");
                }
                XmlAttribute deviceSecretAttribute = aliyunMQTTARGElement.Attributes["device_secret"];
                if (deviceSecretAttribute != null)
                {
                    deviceSecret = deviceSecretAttribute.Value;
                }
                else
                {
                    log.Warn("无法获取MQTT参数节点的device_secret属性");
                }
                XmlAttribute geolocationAttribute = aliyunMQTTARGElement.Attributes["geolocation"];
                if (geolocationAttribute != null)
                {
                    string geolocationAttributeValueString = geolocationAttribute.Value;
                    if (geolocationAttributeValueString != null && geolocationAttributeValueString.Length > 0)
                    {
                        // Only the exact text "1" gives true; "0", "true" or any other text gives
                        // false.
                        geolocation = geolocationAttributeValueString == "1";
                    }
                    else
                    {
                        log.Warn("无法获取MQTT参数节点的geolocation属性的值字符串");
                    }
                }
                else
                {
                    log.Warn("无法获取MQTT参数节点的geolocation属性");
                }
            }
            else
            {
                log.Warn("无法获取MQTT参数节点");
            }
            // All four device keys are written even when ARG is missing, so the view always
            // carries ProductKey, DeviceName, DeviceSecret and Geolocation.
            protocolJToken["ProductKey"] = productKey;
            protocolJToken["DeviceName"] = deviceName;
            protocolJToken["DeviceSecret"] = deviceSecret;
            protocolJToken["Geolocation"] = geolocation;
            log.Debug("转化完成");
            return protocolJToken;
        }
    }
}
