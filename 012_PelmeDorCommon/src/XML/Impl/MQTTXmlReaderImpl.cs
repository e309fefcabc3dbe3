/*
 * Reads an MQTT XML element into its JSON view by handing it to one of two injected readers.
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
    /// Chooses the reader by the type attribute: "4" goes to the Sytavik reader, and every other
    /// value, including a missing one, goes to the default reader.
    /// </summary>
    [AppService(Name = "MQTTXmlReader", Type = typeof(IMQTTXmlReader))]
    public class MQTTXmlReaderImpl : IMQTTXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        [AppResource("DefaultMQTTXmlReader")] public IDefaultMQTTXmlReader DefaultMQTTXmlReader;

        [AppResource("SytavikMQTTXmlReaderA")] public ISytavikMQTTXmlReaderA SytavikMQTTXmlReader;

        /// <summary>
        /// A missing type attribute is logged as an error but does not stop the read. mqttType
        /// stays null, the default reader parses the element, and that reader then treats it as
        /// OneNet.
        /// </summary>
        public Newtonsoft.Json.Linq.JToken ToView(XmlNode param)
        {
            log.Debug("将MQTT节点转化为XML视图...");

            Newtonsoft.Json.Linq.JToken jToken = null;
            String mqttType = null;
            XmlAttribute att = param.Attributes["type"];
            if (att != null)
            {
                mqttType = att.Value;
            }
            else
            {
                log.Error("无法获取MQTT视图的type属性");
            }

            if (mqttType == MQTTTypeEnum.Sytavik)
            {
                jToken = SytavikMQTTXmlReader.ToView(param);
            }
            else
            {
                jToken = DefaultMQTTXmlReader.ToView(param);
            }

            log.Debug("转化完成");
            // The chosen reader's result is returned unchanged, including null.
            return jToken;
        }

    }
}
