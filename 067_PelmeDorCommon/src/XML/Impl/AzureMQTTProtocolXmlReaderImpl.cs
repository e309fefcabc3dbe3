/*
 * Reads an MQTT protocol XML element into a JObject with KeepAlive, UpDataMinTimeout,
 * UpDataMaxTimeout and ConnectionString. Each numeric attribute falls back to a default when it is
 * missing or empty, and a warning is logged. The connection string comes from the password
 * attribute of a child ARG element.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;
using PelmeDor;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "AzureMQTTProtocolXmlReader", Type = typeof(IAzureMQTTProtocolXmlReader))]
    public class AzureMQTTProtocolXmlReaderImpl : IAzureMQTTProtocolXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region IMQTTXmlReader 成员
        /// <summary>
        ///     将XML节点转换为微软MQTT协议视图
        ///     <para>参数：微软MQTT协议节点</para>
        ///     <para>返回：微软MQTT协议视图</para>
        /// </summary>
        public JToken ToView(XmlNode param)
        {
            log.Debug("将微软MQTT协议节点转化为微软MQTT协议视图...");
            JToken view = new JObject();

            // Default used when keepalive is absent or empty; a present value such as "30"
            // replaces it, while a non-numeric one makes Convert.ToInt32 throw.
            Int32 keepAlive = 10;
            // param is expected to be an element with attributes. Attribute names are matched
            // case-sensitively, so an attribute written as "KeepAlive" in the XML would not be
            // found.
            XmlAttribute keepAliveXA = param.Attributes["keepalive"];
            if (keepAliveXA != null)
            {
                var attrValue = keepAliveXA.Value;
                if (attrValue != null && attrValue.Length > 0)
                {
                    keepAlive = Convert.ToInt32(attrValue);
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

            view["KeepAlive"] = keepAlive;

            // upMinTime defaults to 1 and upMaxTime below defaults to 600, by the same rule as
            // keepalive; both are stored under the UpData key names the editor control uses.
            Int32 upMinTime = 1;
            XmlAttribute upMinTimeXA = param.Attributes["upMinTime"];
            if (upMinTimeXA != null)
            {
                var attrValue = upMinTimeXA.Value;
                if (attrValue != null && attrValue.Length > 0)
                {
                    upMinTime = Convert.ToInt32(attrValue);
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

            view["UpDataMinTimeout"] = upMinTime;

            Int32 upMaxTime = 600;
            XmlAttribute upMaxTimeXA = param.Attributes["upMaxTime"];
            if (upMaxTimeXA != null)
            {
                var attrValue = upMaxTimeXA.Value;
                if (attrValue != null && attrValue.Length > 0)
                {
                    upMaxTime = Convert.ToInt32(attrValue);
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

            view["UpDataMaxTimeout"] = upMaxTime;

            // ARG is looked up only as a direct child of param; if ARG or its password attribute
            // is missing or empty, ConnectionString stays null.
            String connectionString = null;
            XmlNode argXN = param.SelectSingleNode("ARG");
            if (argXN != null)
            {
                XmlAttribute passwordXA = argXN.Attributes["password"];
                if (passwordXA != null)
                {
                    var attrValue = passwordXA.Value;
                    if (attrValue != null && attrValue.Length > 0)
                    {
                        connectionString = attrValue;
                    }
                    else
                    {
                        log.Warn("无法获取MQTT参数节点的password属性的值字符串");
                    }
                }
                else
                {
                    log.Warn("无法获取MQTT参数节点的password属性");
                }
            }
            else
            {
                log.Warn("无法获取MQTT参数节点");
            }

            // The view therefore always has all four keys, even when nothing was found in the XML.
            view["ConnectionString"] = connectionString;

            log.Debug("转化完成");

            return view;
        }
        #endregion
    }
}
