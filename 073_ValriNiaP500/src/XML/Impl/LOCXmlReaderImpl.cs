/*
 * Reads LOC XML elements into JSON objects, one per node in order, and hands each node's MODULE
 * children to the injected channel group reader for the ModuleList.
 */
using System.Xml;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.XML.Impl
{
    /// <summary>
    /// 通道控制器节点（LOC）读取对象: the reverse of LOCXmlWriterImpl.
    /// </summary>
    [AppService(Name = "LOCXmlReader", Type = typeof(ILOCXmlReader))]
    public class LOCXmlReaderImpl : ILOCXmlReader
    {
        [AppResource("ChannelGroupXmlReader")]
        public IChannelGroupXmlReader ModuleReader;

        /// <summary>
        /// An empty node list gives an empty array.
        /// </summary>
        public JArray ToView(XmlNodeList param)
        {
            JArray locJArray = new JArray();
            foreach (XmlNode locNode in param)
            {
                locJArray.Add(ToView(locNode));
            }
            return locJArray;
        }

        public JToken ToView(XmlNode param)
        {
            JToken locJToken = new JObject();
            // Values stay strings, or null when an attribute is missing; interface becomes
            // Protocol and id becomes OrderNumber.
            locJToken["LOCType"] = param.Attributes["type"]?.Value;
            locJToken["LOCTypeName"] = param.Attributes["name"]?.Value;
            locJToken["Protocol"] = param.Attributes["interface"]?.Value;
            locJToken["DOCount"] = param.Attributes["DO"]?.Value;
            locJToken["DICount"] = param.Attributes["DI"]?.Value;
            locJToken["AOCount"] = param.Attributes["AO"]?.Value;
            locJToken["AICount"] = param.Attributes["AI"]?.Value;
            locJToken["OrderNumber"] = param.Attributes["id"]?.Value;
            // The XPath is relative, so only direct MODULE children are read; ModuleReader must be
            // injected before the first call.
            locJToken["ModuleList"] = ModuleReader.ToView(param.SelectNodes("MODULE"));
            return locJToken;
        }
    }
}
