/*
 * Builds JSON port views from ETH XML elements, the reverse of the ETH writer: the list overload
 * converts each node with the single-node overload and gathers the results. Each view reads the
 * name, type, mode, path, enable and slot attributes into Name, PortType, PortTypeName, Path,
 * Enable and OrderNumber, and always adds Active as false.
 */
using System;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.XML.Impl
{
    [AppService(Name = "ETHPortXmlReader", Type = typeof(IETHPortXmlReader))]
    public class ETHPortXmlReaderImpl : IETHPortXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public JArray ToView(XmlNodeList ethNodeList)
        {
            JArray res = new JArray();
            foreach (XmlNode item in ethNodeList)
            {
                var entry = ToView(item);
                if (entry != null)
                {
                    res.Add(entry);
                }
            }
            // An empty node list returns null rather than an empty array.
            if (res.Count > 0)
            {
                return res;
            }
            return null;
        }

        public JToken ToView(XmlNode portNode)
        {
            log.Debug("将网络端口节点转化为网络端口视图...");

            JToken res = new JObject();

            string name = null;
            XmlAttribute name_attr = portNode.Attributes["name"];
            if (name_attr != null)
            {
                name = name_attr.Value;
            }
            // A missing attribute leaves the field as a JSON null rather than omitting the key.
            res["Name"] = name;

            string type = null;
            XmlAttribute type_attr = portNode.Attributes["type"];
            if (type_attr != null)
            {
                type = type_attr.Value;
            }
            res["PortType"] = type;

            string mode = null;
            XmlAttribute mode_attr = portNode.Attributes["mode"];
            if (mode_attr != null)
            {
                mode = mode_attr.Value;
            }
            res["PortTypeName"] = mode;

            string path = null;
            XmlAttribute path_attr = portNode.Attributes["path"];
            if (path_attr != null)
            {
                path = path_attr.Value;
            }
            res["Path"] = path;

            bool enable = false;
            XmlAttribute enable_attr = portNode.Attributes["enable"];
            if (enable_attr != null)
            {
                // Only the exact text "1" counts as enabled; "true" or "0" both give false.
                enable = enable_attr.Value == "1";
            }
            res["Enable"] = enable;

            int slot = 0;
            XmlAttribute slot_attr = portNode.Attributes["slot"];
            if (slot_attr != null)
            {
                string slot_str = slot_attr.Value;
                if (!string.IsNullOrEmpty(slot_str))
                {
                    try
                    {
                        // A slot that is not an integer, such as "A1", is logged and leaves
                        // OrderNumber at 0, the same result as a missing or empty slot.
                        slot = int.Parse(slot_str);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法将字符串转化为数字");
                    }
                }
            }
            res["OrderNumber"] = slot;

            // Active is not read from the XML, and the ETH writer does not write it back.
            res["Active"] = false;

            log.Debug("转化完成");

            return res;
        }
    }
}
