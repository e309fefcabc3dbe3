/*
 * Builds a LOC element from a JSON object and returns it without adding it to parentNode. Type,
 * name, interface and id come directly from string keys, slot falls back to "0", and count is
 * taken from Count. The entries of ModuleList go to the channel-group writer held in ModuleWriter,
 * and the elements it returns are added under LOC in the order they come back.
 */
using System;
using System.Xml;
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

namespace ValriNia.P700.XML.Impl
{
    /// <summary>
    /// Registered as IOCXmlWriter for IIOCXmlWriter. ModuleWriter is only used when ModuleList is a
    /// non-empty array.
    /// </summary>
    [AppService(Names = new string[] { "IOCXmlWriter" },
        Types = new Type[] { typeof(IIOCXmlWriter) })]
    /// <summary>
    /// IOC XML编写器实现
    /// </summary>
    public class IOCXmlWriterImpl: IIOCXmlWriter
    {
        // "IO模块XML编写器"
        [AppResource("ChannelGroupXmlWriter")]
        public IChannelGroupXmlWriter ModuleWriter;

        /// <summary>
        /// 转换为XmlNode对象
        /// </summary>
        /// <param name="doc">XmlDocument对象</param>
        /// <param name="parentNode">父结点</param>
        /// <param name="param">Json对象</param>
        /// <returns>XmlNode对象</returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param)
        {
            // LOC is created through doc, and all module elements below are added to it before it
            // is returned.
            XmlNode node = doc.CreateElement("LOC");
            XmlAttribute attType = doc.CreateAttribute("type");
            attType.Value = param.Value<string>("LOCType");
            node.Attributes.Append(attType);

            XmlAttribute attName = doc.CreateAttribute("name");
            attName.Value = param.Value<string>("LOCTypeName");
            node.Attributes.Append(attName);

            XmlAttribute attInterface = doc.CreateAttribute("interface");
            attInterface.Value = param.Value<string>("Protocol");
            node.Attributes.Append(attInterface);

            XmlAttribute attId = doc.CreateAttribute("id");
            attId.Value = param.Value<string>("PositionName");
            node.Attributes.Append(attId);

            // A missing or empty OrderNumber becomes "0". For example {"OrderNumber": 4} gives
            // slot "4", and {} gives slot "0".
            string sValue = param.Value<string>("OrderNumber");
            if (sValue == null || sValue.Length < 1)
            {
                sValue = "0";
            }
            XmlAttribute attSlot = doc.CreateAttribute("slot");
            attSlot.Value = sValue;
            node.Attributes.Append(attSlot);

            XmlAttribute attCount = doc.CreateAttribute("count");
            // count comes from the Count key and is not derived from the length of ModuleList.
            attCount.Value = param.Value<string>("Count");
            node.Attributes.Append(attCount);

            // 获取IO模块列表
            JArray moduleList = param["ModuleList"] as JArray;
            // The as cast turns a missing or non-array ModuleList into null, which leaves LOC with
            // no children.
            if (moduleList != null && moduleList.Count > 0)
            {
                // <LOC>有多个...
                List<XmlNode> rt_xList = ModuleWriter.ToNode(doc, node, moduleList);
                // The writer receives LOC as parentNode, but the elements are added here, so a
                // null or empty result simply adds nothing.
                if (rt_xList != null && rt_xList.Count > 0)
                {
                    foreach (XmlNode rt_xNode in rt_xList)
                    {
                        node.AppendChild(rt_xNode);
                    }
                }
            }
            // The element is returned without being attached; the caller decides where LOC goes.
            return node;
        }
    }
}
