using System;
using System.Xml;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.XML.Impl
{
    /// <summary>
    /// Writes a local IO station as a LOC element with the attributes the LOC reader takes back
    /// (type, name, interface, id, count, slot) and its channel groups inside.
    /// </summary>
    [AppService(Names = new string[] { "LOCXmlWriter" }, Types = new Type[] { typeof(ILOCXmlWriter) })]
    public class LOCXmlWriterImpl : ILOCXmlWriter
    {
        [AppResource("ChannelGroupXmlWriter")]
        public IChannelGroupXmlWriter ModuleXmlWriter;

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param)
        {
            XmlElement locNode = doc.CreateElement("LOC");
            locNode.SetAttribute("type", param.Value<string>("LOCType"));
            locNode.SetAttribute("name", param.Value<string>("LOCTypeName"));
            locNode.SetAttribute("interface", param.Value<string>("Protocol"));
            locNode.SetAttribute("id", param.Value<string>("PositionName"));
            locNode.SetAttribute("count", param.Value<string>("Count"));
            locNode.SetAttribute("slot", param.Value<string>("OrderNumber"));
            if (param["ModuleList"] is JArray moduleJArray)
            {
                foreach (XmlNode moduleNode in ModuleXmlWriter.ToNode(doc, locNode, moduleJArray))
                {
                    locNode.AppendChild(moduleNode);
                }
            }
            return locNode;
        }
    }
}
