/*
 * Converts one IOC element into a JSON view object. It copies the type, name, interface, id, count
 * and slot attributes and nests the module children converted by the injected module reader.
 * Together with the module and channel readers, it turns an IOC, module and channel XML tree into
 * a three-level JSON tree.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Xml;

namespace PelmeDor.P700.Remoter.Impl
{
    [AppService(
        Names = new string[] { "RemoteLOCXmlReader" },
        Types = new Type[] { typeof(ILOCXmlReader) }
    )]
    public class LOCXmlReaderImpl : ILOCXmlReader
    {
        // Resolved by the name RemoteChannelGroupXmlReader, which the module reader registers
        // under, so each child becomes a module object with its own ChannelList.
        [AppResource("RemoteChannelGroupXmlReader")]
        public IChannelGroupXmlReader ModuleXmlReader;

        public JToken ToView(XmlNode iocNode)
        {
            JToken itemJToken = new JObject();

            {
                XmlAttribute attr = iocNode.Attributes["type"];
                if (attr != null)
                {
                    itemJToken["IOCType"] = attr.Value;
                }
            }
            {
                XmlAttribute attr = iocNode.Attributes["name"];
                if (attr != null)
                {
                    itemJToken["IOCTypeName"] = attr.Value;
                }
            }
            {
                XmlAttribute attr = iocNode.Attributes["interface"];
                if (attr != null)
                {
                    itemJToken["Protocol"] = attr.Value;
                }
            }
            {
                // 此属性为buscore所用
                XmlAttribute attr = iocNode.Attributes["id"];
                if (attr != null)
                {
                    itemJToken["PositionName"] = attr.Value;
                }
            }
            {
                // 此属性为buscore所用
                XmlAttribute attr = iocNode.Attributes["count"];
                if (attr != null)
                {
                    String countString = attr.Value;
                    if (countString != null && countString.Length > 0)
                    {
                        // count and slot are parsed with int.Parse, so non-integer text throws
                        // FormatException, while empty values are skipped. For count="8", Count
                        // becomes the number 8.
                        itemJToken["Count"] = int.Parse(countString);
                    }
                }
            }
            {
                // 此属性为控制器所用
                XmlAttribute attr = iocNode.Attributes["slot"];
                if (attr != null)
                {
                    String slotString = attr.Value;
                    if (slotString != null && slotString.Length > 0)
                    {
                        itemJToken["OrderNumber"] = int.Parse(slotString);
                    }
                }
            }

            // 子模块列表
            XmlNodeList moduleNodeList = iocNode.SelectNodes("*[@id]");
            // The XPath *[@id] selects direct child elements of any name that carry an id
            // attribute, so children without an id are ignored. The module reader then stores each
            // selected element's name as its Category.
            if (moduleNodeList != null && moduleNodeList.Count > 0)
            {
                // 转为数组
                JArray moduleJArray = ModuleXmlReader.ToView(moduleNodeList);
                if (moduleJArray != null && moduleJArray.Count > 0)
                {
                    // 赋予模块列表
                    itemJToken["ModuleList"] = moduleJArray;
                }
            }
            // ModuleList is absent when no child qualifies. Unlike the list overloads of the other
            // readers, this method always returns an object and never null.
            return itemJToken;
        }
    }
}
