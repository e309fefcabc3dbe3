/*
 * Writes an MQTT JSON view to XML by handing it to one of two injected writers, chosen by
 * MQTTType.
 */
using System;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using NLog;

using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.XML.Impl
{
    /// <summary>
    /// Mirrors MQTTXmlReader: MQTTType "4" uses the Sytavik writer, and everything else, including
    /// null, uses the default writer.
    /// </summary>
    [AppService(Name = "MQTTXmlWriter", Type = typeof(IMQTTXmlWriter))]
    public class MQTTXmlWriterImpl : IMQTTXmlWriter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// DefualtMQTTXmlWriter receives the default-type views, and SytavikMQTTXmlWriter receives
        /// the Sytavik ones.
        /// </summary>
        [AppResource("DefaultMQTTXmlWriter")] public IDefaultMQTTXmlWriter DefualtMQTTXmlWriter;

        [AppResource("SytavikMQTTXmlWriterA")] public ISytavikMQTTXmlWriterA SytavikMQTTXmlWriter;

        /// <summary>
        /// doc and parentNode are passed through unchanged. The chosen writer's node is returned
        /// without being attached to parentNode here.
        /// </summary>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, Newtonsoft.Json.Linq.JToken mqttJToken)
        {
            log.Debug("将MQTT视图转化为MQTT节点...");
            XmlNode xmlNode = null;
            String mqttType = mqttJToken.Value<String>("MQTTType");
            if (mqttType == MQTTTypeEnum.Sytavik)
            {
                xmlNode = SytavikMQTTXmlWriter.ToNode(doc, parentNode, mqttJToken);
            }
            else
            {
                xmlNode = DefualtMQTTXmlWriter.ToNode(doc, parentNode, mqttJToken);
            }

            log.Debug("转化完成");
            return xmlNode;
        }
    }
}
