/*
 * Builds PROFINET variable group XML elements from JSON group objects, reversing the A group
 * reader. The element is named after TabName. IOType, AddrIn, AddrOut, Size, Count and OrderNumber
 * are written as the type, addr_in, addr_out, size, count and slot attributes. Child elements come
 * from the injected VariableXmlWriter for each VariableList entry. The list overload returns null
 * for a null or empty array, and created nodes are left unattached for the caller.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Mimevan.Tools.Bus;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.IO;
using Newtonsoft.Json.Linq;
using NLog;
using Newtonsoft.Json;
using System.Linq;

namespace PelmeDor.Common.XML.Impl
{
    /// <summary>
    /// PROFINET变量分组A的XML编写器的实现
    /// </summary>
    [AppService(Name = "ProfiNetVariableGroupAXmlWriter", Type = typeof(IProfiNetVariableGroupAXmlWriter))]
    public class ProfiNetVariableGroupAXmlWriterImpl : IProfiNetVariableGroupAXmlWriter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// PROFINET变量编写器
        /// </summary>
        [AppResource("ProfiNetVariableXmlWriter")]
        public IProfiNetVariableXmlWriter VariableXmlWriter;

        /// <summary>
        /// 将PROFINET变量分组视图列表转化为PROFINET变量分组节点列表
        /// </summary>
        /// <param name="doc">XML文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="groupJArray">PROFINET变量分组视图列表</param>
        /// <returns>PROFINET变量分组节点列表</returns>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray groupJArray)
        {
            log.Debug("将PROFINET变量分组视图列表转化为PROFINET变量分组节点列表...");

            List<XmlNode> nodeList = null;

            if (groupJArray != null && groupJArray.Count > 0)
            {
                nodeList = new List<XmlNode>();
                foreach (JToken groupJToken in groupJArray)
                {
                    XmlNode node = ToNode(doc, parentNode, groupJToken);
                    if (node != null)
                    {
                        nodeList.Add(node);
                    }
                }
            }

            log.Debug("转化完成");

            // A null or empty input array ends here with null rather than an empty list.
            if (nodeList != null && nodeList.Count > 0)
            {
                return nodeList;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 将PROFINET变量分组视图转化为PROFINET变量分组节点
        /// </summary>
        /// <param name="doc">XML文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="groupJToken">PROFINET变量分组视图</param>
        /// <returns>PROFINET变量分组节点</returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken groupJToken)
        {
            log.Debug("将PROFINET变量分组视图转化为PROFINET变量分组节点...");

            // 【PROFINET变量分组节点】
            // ~ 名称
            string tabName = groupJToken.Value<string>("TabName"); // Tab页名称（InputAddresses.输入区，OutputAddresses.输出区）
            // TabName must be a non-empty valid XML name such as InputAddresses, otherwise
            // CreateElement throws and the whole list conversion stops.
            XmlNode groupNode = doc.CreateElement(tabName);

            // 【属性】
            // ~ 变量类型
            string ioType = groupJToken.Value<string>("IOType"); // 变量类型（1.输入，2.输出）

            // IOType is written back as given; a view from the reader holds "1" when the original
            // element had no type attribute.
            XmlAttribute ioTypeAttribute = doc.CreateAttribute("type");
            ioTypeAttribute.Value = ioType;
            groupNode.Attributes.Append(ioTypeAttribute);

            // ~ 输入地址
            string addrIn = groupJToken.Value<string>("AddrIn");

            // AddrIn is an integer in reader output, so Value<string> gives its decimal text, e.g.
            // 256 becomes addr_in="256".
            XmlAttribute addrInAttribute = doc.CreateAttribute("addr_in");
            addrInAttribute.Value = addrIn;
            groupNode.Attributes.Append(addrInAttribute);

            // ~ 输出地址
            string addrOut = groupJToken.Value<string>("AddrOut");

            XmlAttribute addrOutAttribute = doc.CreateAttribute("addr_out");
            addrOutAttribute.Value = addrOut;
            groupNode.Attributes.Append(addrOutAttribute);

            // ~ 大小
            string size = groupJToken.Value<string>("Size");

            // Size is written the same way, e.g. 8 becomes size="8".
            XmlAttribute sizeAttribute = doc.CreateAttribute("size");
            sizeAttribute.Value = size;
            groupNode.Attributes.Append(sizeAttribute);

            // ~ 个数
            string count = groupJToken.Value<string>("Count");

            // The group reader does not produce Count, so a view taken straight from it yields
            // null here unless the caller adds Count.
            XmlAttribute countAttribute = doc.CreateAttribute("count");
            countAttribute.Value = count;
            groupNode.Attributes.Append(countAttribute);

            // ~ 插槽
            string orderNumber = groupJToken.Value<string>("OrderNumber");

            // OrderNumber goes back into slot, the attribute the reader took it from.
            XmlAttribute orderNumberAttribute = doc.CreateAttribute("slot");
            orderNumberAttribute.Value = orderNumber;
            groupNode.Attributes.Append(orderNumberAttribute);

            // 【变量列表】
            JArray variableJArray = groupJToken["VariableList"] as JArray;

            // The as-cast gives null when VariableList is missing or not an array, and the group
            // is then written with attributes only.
            if (variableJArray != null && variableJArray.Count > 0)
            {
                List<XmlNode> variableNodeList = VariableXmlWriter.ToNode(doc, groupNode, variableJArray);

                if (variableNodeList != null && variableNodeList.Count > 0)
                {
                    foreach (XmlNode variableNode in variableNodeList)
                    {
                        // Children are appended in array order, keeping the variable order of the
                        // JSON view.
                        groupNode.AppendChild(variableNode);
                    }
                }
            }

            log.Debug("转化完成");

            return groupNode;
        }
    }
}
