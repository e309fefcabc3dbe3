/*
 * Converts subscribe-topic XML elements into JSON views that hold only Prefix, taken from name,
 * and OrderNumber, taken from slot. Unlike the publish and system topic readers, it reads no VAR
 * children and has no injected dependency. The list overload collects the single-node results in
 * document order.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "SytavikMQTTSUBTopicXmlReaderA", Type = typeof(ISytavikMQTTSUBTopicXmlReaderA))]
    public class SytavikMQTTSUBTopicXmlReaderAImpl : ISytavikMQTTSUBTopicXmlReaderA
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns null instead of an empty array when nothing converts. A null node list throws on
        /// the foreach.
        /// </summary>
        public JArray ToView(XmlNodeList param)
        {
            log.Debug("将博远MQTT订阅主题节点列表转化为博远MQTT订阅主题视图列表...");

            JArray jtokenArray = new JArray();

            foreach (XmlNode node in param)
            {
                JToken jToken = ToView(node);
                if(jToken != null)
                {
                    jtokenArray.Add(jToken);
                }
            }

            log.Debug("转化完成");

            if(jtokenArray.Count > 0)
            {
                return jtokenArray;
            }

            return null;
        }

        public JToken ToView(XmlNode param)
        {
            log.Debug("将博远MQTT订阅主题节点转化为博远MQTT订阅主题视图...");

            JToken jTopicToken = new JObject();

            string name = null;

            //名称
            XmlAttribute nameAtt = param.Attributes["name"];
            if (nameAtt != null)
            {
                name = nameAtt.Value;
            }
            else
            {
                log.Warn("无法获取博远MQTT订阅主题节点的name属性");
            }
            // A missing name attribute is logged as a warning and stored as a JSON null under
            // Prefix, so the key is always present.
            jTopicToken["Prefix"] = name;

            int slot = 0;

            //序号
            XmlAttribute slotAtt = param.Attributes["slot"];
            if (slotAtt != null)
            {
                string slotStr = slotAtt.Value;

                if (slotStr != null && slotStr.Length > 0)
                {
                    // Non-numeric slot text throws and aborts the list conversion. A missing or
                    // empty slot gives OrderNumber 0, which cannot be told apart from an explicit
                    // "0".
                    slot = int.Parse(slotStr);
                }
                else
                {
                    log.Warn("无法获取博远MQTT订阅主题节点的slot属性的值字符串");
                }
            }
            else
            {
                log.Warn("无法获取博远MQTT订阅主题节点的slot属性");
            }
            jTopicToken["OrderNumber"] = slot;

            log.Debug("转化完成");

            return jTopicToken;
        }
    }
}
