/*
 * Turns one LOC element into a JSON object for display. Its attributes become string or integer
 * properties, and all its child elements that carry an id attribute are passed together to the
 * channel-group reader held in ModuleReader, whose result becomes ModuleList.
 */
using System;
using System.Xml;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

namespace ValriNia.P700.XML.Impl
{
    /// <summary>
    /// Registered as IOCXmlReader for IIOCXmlReader. ModuleReader is only called when at least one
    /// child element has an id.
    /// </summary>
    [AppService(Names = new string[] { "IOCXmlReader" },
        Types = new Type[] { typeof(IIOCXmlReader) })]
    /// <summary>
    /// IOC XML读取器实现
    /// </summary>
    public class IOCXmlReaderImpl:IIOCXmlReader
    {
        // "IO模块XML读取器"
        [AppResource("ChannelGroupXmlReader")]
        public IChannelGroupXmlReader ModuleReader;

        /// <summary>
        /// 将iocNode转换为View Json对象
        /// </summary>
        /// <param name="iocNode">LOC节点</param>
        /// <returns>LOC信息JObject对象</returns>
        public JToken ToView(XmlNode iocNode)
        {
            // An element with no matching attributes and no id children still gives an empty
            // object, not null.
            JToken json = new JObject();

            XmlAttribute attType = iocNode.Attributes["type"];
            if (attType != null)
            {
                json["LOCType"] = attType.Value;
            }
            XmlAttribute attName = iocNode.Attributes["name"];
            if (attName != null)
            {
                json["LOCTypeName"] = attName.Value;
            }
            XmlAttribute attInterface = iocNode.Attributes["interface"];
            if (attInterface != null)
            {
                json["Protocol"] = attInterface.Value;
            }
            XmlAttribute attId = iocNode.Attributes["id"];
            if (attId != null)
            {
                json["PositionName"] = attId.Value;
            }
            XmlAttribute attCount = iocNode.Attributes["count"];
            if (attCount != null)
            {
                string countValue = attCount.Value;
                if (countValue != null && countValue.Length > 0)
                {
                    // ModuleCount is parsed from the count attribute, not counted from the
                    // children; int.Parse throws on non-numeric text.
                    json["ModuleCount"] = int.Parse(countValue);
                }
            }
            XmlAttribute attSlot = iocNode.Attributes["slot"];
            if (attSlot != null)
            {
                string slotValue = attSlot.Value;
                if (slotValue != null && slotValue.Length > 0)
                {
                    // The slot attribute becomes an integer OrderNumber, and an empty slot leaves
                    // the key out.
                    json["OrderNumber"] = int.Parse(slotValue);
                }
            }
            // The pattern *[@id] selects every direct child element, whatever its name, that has
            // an id attribute; children without id are skipped.
            XmlNodeList moduleNodeList = iocNode.SelectNodes("*[@id]");
            if (moduleNodeList != null && moduleNodeList.Count > 0)
            {
                json["ModuleList"] = ModuleReader.ToView(moduleNodeList);
            }
            return json;
        }
    }
}
