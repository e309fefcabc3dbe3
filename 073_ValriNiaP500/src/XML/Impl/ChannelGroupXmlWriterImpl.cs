/*
 * Builds MODULE elements with channel children from module JSON; the list overload maps each item
 * through the single one and keeps their order. The elements are created in doc and returned
 * without being attached to any node.
 */
using System.Collections.Generic;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.XML.Impl
{
    /// <summary>
    /// 扩展模块（通道组）节点写入对象: the reverse of ChannelGroupXmlReaderImpl.
    /// </summary>
    [AppService(Name = "ChannelGroupXmlWriter", Type = typeof(IChannelGroupXmlWriter))]
    public class ChannelGroupXmlWriterImpl : IChannelGroupXmlWriter
    {
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray moduleJArray)
        {
            List<XmlNode> moduleNodeList = new List<XmlNode>();
            foreach (JToken moduleJToken in moduleJArray)
            {
                moduleNodeList.Add(ToNode(doc, parentNode, moduleJToken));
            }
            return moduleNodeList;
        }

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken moduleJToken)
        {
            XmlElement moduleNode = doc.CreateElement("MODULE");
            // OrderNumber becomes the id attribute; values are read as strings, so a numeric JSON
            // value such as 3 is written as "3".
            moduleNode.SetAttribute("id", moduleJToken.Value<string>("OrderNumber"));
            moduleNode.SetAttribute("type", moduleJToken.Value<string>("ModuleType"));
            moduleNode.SetAttribute("name", moduleJToken.Value<string>("ModuleTypeName"));
            moduleNode.SetAttribute("category", moduleJToken.Value<string>("Category"));
            moduleNode.SetAttribute("DO", moduleJToken.Value<string>("DOCount"));
            moduleNode.SetAttribute("DI", moduleJToken.Value<string>("DICount"));
            moduleNode.SetAttribute("AO", moduleJToken.Value<string>("AOCount"));
            moduleNode.SetAttribute("AI", moduleJToken.Value<string>("AICount"));
            // Without a ChannelList array the module is written with no channel children.
            if (moduleJToken["ChannelList"] is JArray channelJArray)
            {
                foreach (JToken channelJToken in channelJArray)
                {
                    XmlElement channelNode = doc.CreateElement("channel");
                    // Each channel keeps only its order number, written as slot, and its type.
                    channelNode.SetAttribute("slot", channelJToken.Value<string>("OrderNumber"));
                    channelNode.SetAttribute("type", channelJToken.Value<string>("ChannelType"));
                    moduleNode.AppendChild(channelNode);
                }
            }
            return moduleNode;
        }
    }
}
