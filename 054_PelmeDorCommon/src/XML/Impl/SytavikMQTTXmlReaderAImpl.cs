/*
 * Converts the top-level MQTT configuration element into one JSON view. It reads the enable flag,
 * tags the view with a fixed MQTTType, and hands the ARG child and the SYS, PUB and SUB topic
 * lists to four injected readers. Each nested key is added only when its reader returns something
 * non-empty. All four reader fields must be resolved by AppResource injection before ToView runs.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "SytavikMQTTXmlReaderA", Type = typeof(ISytavikMQTTXmlReaderA))]
    public class SytavikMQTTXmlReaderAImpl : ISytavikMQTTXmlReaderA
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("SytavikMQTTProtocolXmlReaderA")]
        public ISytavikMQTTProtocolXmlReaderA ProtocolXmlReader;
        [AppResource("SytavikMQTTSystemTopicXmlReaderA")]
        public ISytavikMQTTSystemTopicXmlReaderA SystemTopicXmlReader;
        [AppResource("SytavikMQTTPUBTopicXmlReaderA")]
        public ISytavikMQTTPUBTopicXmlReaderA PUBTopicXmlReader;
        [AppResource("SytavikMQTTSUBTopicXmlReaderA")]
        public ISytavikMQTTSUBTopicXmlReaderA SUBTopicXmlReader;

        /// <summary>
        /// A null node throws when its attributes are read. The returned view always has Enable and
        /// MQTTType, while Protocol and the three topic lists may be absent.
        /// </summary>
        public JToken ToView(XmlNode param)
        {
            log.Debug("将博远MQTT节点转化为博远MQTT视图...");

            JToken jMqttToken = new JObject();

            //是否启用
            bool enable = false;
            XmlAttribute enableAtt = param.Attributes["enable"];
            if(enableAtt != null)
            {
                string enableStr = enableAtt.Value;
                // Only the exact text "1" enables the configuration. An empty or different value,
                // or a missing attribute, leaves Enable false.
                enable = enableStr == "1";
            }
            else
            {
                log.Warn("无法读取MQTT节点的enable属性");
            }
            jMqttToken["Enable"] = enable;

            //协议代码
            jMqttToken["MQTTType"] = MQTTTypeEnum.Sytavik;

            //协议
            XmlNode protocolNode = param.SelectSingleNode("ARG");
            if (protocolNode != null)
            {
                JToken jProtocolToken = ProtocolXmlReader.ToView(protocolNode);
                if (jProtocolToken != null)
                {
                    jMqttToken["Protocol"] = jProtocolToken;
                }
            }

            //系统主题列表
            XmlNodeList sysTopicNodeList = param.SelectNodes("SYS/TOPIC");
            if (sysTopicNodeList != null && sysTopicNodeList.Count > 0)
            {
                JArray jSysTopicArray = SystemTopicXmlReader.ToView(sysTopicNodeList);
                if (jSysTopicArray != null && jSysTopicArray.Count > 0)
                {
                    jMqttToken["SystemTopicList"] = jSysTopicArray;
                }
            }

            //发布主题列表
            XmlNodeList pubTopicNodeList = param.SelectNodes("PUB/TOPIC");
            // The same pattern applies to publish topics: the key is set only when at least one
            // TOPIC yields a view.
            if (pubTopicNodeList != null && pubTopicNodeList.Count > 0)
            {
                JArray jPubTopicArray = PUBTopicXmlReader.ToView(pubTopicNodeList);
                if (jPubTopicArray != null && jPubTopicArray.Count > 0)
                {
                    jMqttToken["PUBTopicList"] = jPubTopicArray;
                }
            }

            //订阅主题列表
            XmlNodeList subTopicNodeList = param.SelectNodes("SUB/TOPIC");
            // Subscribe topics go through a reader that ignores VAR children, so these views carry
            // no VariableList.
            if (subTopicNodeList != null && subTopicNodeList.Count > 0)
            {
                JArray jSubTopicArray = SUBTopicXmlReader.ToView(subTopicNodeList);
                if (jSubTopicArray != null && jSubTopicArray.Count > 0)
                {
                    jMqttToken["SUBTopicList"] = jSubTopicArray;
                }
            }

            log.Debug("转化完成");

            return jMqttToken;
        }
    }
}
