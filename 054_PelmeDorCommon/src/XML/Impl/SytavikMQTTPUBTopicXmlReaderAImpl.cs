/*
 * Converts publish-topic XML elements into JSON view objects, one JObject per element holding its
 * name, slot and nested variable list. The list overload passes each node to the single-node
 * overload. That overload reads the attributes and hands the node's VAR children to
 * VariableXmlReader. VariableXmlReader is filled by the AppResource injection and must be set
 * before any call that reaches variables.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "SytavikMQTTPUBTopicXmlReaderA", Type = typeof(ISytavikMQTTPUBTopicXmlReaderA))]
    public class SytavikMQTTPUBTopicXmlReaderAImpl : ISytavikMQTTPUBTopicXmlReaderA
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Injected reader for the VAR children of a publish topic. It is null until the service
        /// container resolves it.
        /// </summary>
        [AppResource("SytavikMQTTPUBTopicVariableXmlReaderA")]
        public ISytavikMQTTPUBTopicVariableXmlReaderA VariableXmlReader;
        /// <summary>
        /// Builds the view array in document order. It returns null rather than an empty array when
        /// no node yields a token, so callers test for null as well as for Count. A null list
        /// throws on the foreach.
        /// </summary>
        public JArray ToView(XmlNodeList param)
        {
            log.Debug("将博远MQTT发布主题节点列表转化为博远MQTT发布主题视图列表...");

            JArray jtokenArray = new JArray();

            foreach (XmlNode node in param)
            {
                JToken jToken = ToView(node);
                if (jToken != null)
                {
                    jtokenArray.Add(jToken);
                }
            }

            log.Debug("转化完成");

            if (jtokenArray.Count > 0)
            {
                return jtokenArray;
            }

            return null;
        }

        public JToken ToView(XmlNode param)
        {
            log.Debug("将博远MQTT发布主题节点转化为博远MQTT发布主题视图...");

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
                log.Warn("无法获取博远MQTT发布主题节点的name属性");
            }
            // The XML name attribute is stored under the Prefix key. When the attribute is
            // missing, a warning is logged and Prefix is set to a JSON null rather than left out.
            jTopicToken["Prefix"] = name;

            int slot = 0;

            //序号
            XmlAttribute slotAtt = param.Attributes["slot"];
            if (slotAtt != null)
            {
                string slotStr = slotAtt.Value;

                if (slotStr != null && slotStr.Length > 0)
                {
                    // Text that is not a whole number, such as "a1", throws here and aborts the
                    // whole list conversion. A missing or empty slot leaves OrderNumber at 0, the
                    // same as an explicit "0".
                    slot = int.Parse(slotStr);
                }
                else
                {
                    log.Warn("无法获取博远MQTT发布主题节点的slot属性的值字符串");
                }
            }
            else
            {
                log.Warn("无法获取博远MQTT发布主题节点的slot属性");
            }
            jTopicToken["OrderNumber"] = slot;

            //发布变量列表
            XmlNodeList variableNodeList = param.SelectNodes("VAR");
            // Only direct VAR children are selected. VariableList is added only when the variable
            // reader returns a non-empty array, so a topic without variables has no VariableList
            // key at all.
            if (variableNodeList != null && variableNodeList.Count > 0)
            {
                JArray jVariableArray = VariableXmlReader.ToView(variableNodeList);
                if (jVariableArray != null && jVariableArray.Count > 0)
                {
                    jTopicToken["VariableList"] = jVariableArray;
                }
            }

            log.Debug("转化完成");

            return jTopicToken;
        }
    }
}
