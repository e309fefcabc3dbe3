/*
 * Converts module XML elements into JSON objects in node order, handing each module's channel
 * children to the injected ChannelXmlReader.
 */
using System;
using System.Xml;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.XML.Impl
{
    /// <summary>
    /// Reads a channel group (extension module) of the IO catalogue or truboot.xml: the element's
    /// name is its Category, its attributes the type, name, id, slot and channel counts.
    /// </summary>
    [AppService(Names = new string[] { "ChannelGroupXmlReader" }, Types = new Type[] { typeof(IChannelGroupXmlReader) })]
    public class ChannelGroupXmlReaderImpl : IChannelGroupXmlReader
    {
        [AppResource("ChannelXmlReader")]
        public IChannelXmlReader ChannelXmlReader;

        public JArray ToView(XmlNodeList moduleNodeList)
        {
            JArray moduleJArray = new JArray();
            foreach (XmlNode moduleNode in moduleNodeList)
            {
                moduleJArray.Add(ToView(moduleNode));
            }
            return moduleJArray;
        }

        public JToken ToView(XmlNode moduleNode)
        {
            // The cast throws for a node that is not an element, so only elements may be passed.
            XmlElement node = (XmlElement)moduleNode;
            JToken module = new JObject();
            // The element's own name becomes Category, so the writer has to recreate the element
            // under that name.
            module["Category"] = node.Name;
            module["ModuleType"] = node.GetAttribute("type");
            module["ModuleTypeName"] = node.GetAttribute("name");
            module["PositionName"] = node.GetAttribute("id");
            // GetAttribute returns an empty string for a missing attribute, and TryParse fails on
            // it, so DO absent, DO="" and DO="x" all give 0.
            module["DOCount"] = int.TryParse(node.GetAttribute("DO"), out int doCount) ? doCount : 0;
            module["DICount"] = int.TryParse(node.GetAttribute("DI"), out int diCount) ? diCount : 0;
            module["AOCount"] = int.TryParse(node.GetAttribute("AO"), out int aoCount) ? aoCount : 0;
            module["AICount"] = int.TryParse(node.GetAttribute("AI"), out int aiCount) ? aiCount : 0;
            module["OrderNumber"] = int.TryParse(node.GetAttribute("slot"), out int slot) ? slot : 0;
            // Only direct channel children are selected.
            module["ChannelList"] = ChannelXmlReader.ToView(node.SelectNodes("channel"));
            return module;
        }
    }
}
