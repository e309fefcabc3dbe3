/*
 * Builds VAR elements from JSON PROFINET variable views, one element per view, with the attributes
 * name, mode, addr_offset, bit_offset, opc and slot. The list overload walks the JArray, calls the
 * single-view overload for each element and returns the created elements unattached. It returns
 * null when the array is null or empty, or when it produced nothing. All values are copied as
 * strings except OPC, which is read as a boolean and written as "1" or "0".
 */
using System.Collections.Generic;
using NLog;
using System.Xml;


using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using PelmeDor.Common.XML.Impl;


namespace PelmeDor.Common.XML.Impl {

    /// <summary>
    /// PROFINET变量XML节点写入器实现类
    /// </summary>
    [AppService(
        Name = "ProfiNetVariableXmlWriter",
        Type = typeof(IProfiNetVariableXmlWriter)
    )]
    public class ProfiNetVariableXmlWriterImpl : IProfiNetVariableXmlWriter {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将PROFINET变量视图列表转化为PROFINET变量节点列表
        /// </summary>
        /// <param name="doc">XML文档</param>
        /// <param name="parentNode">父节点（也可以是XML文档）</param>
        /// <param name="variableJArray">PROFINET变量视图列表</param>
        /// <returns>PROFINET变量节点列表</returns>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray variableJArray) {

            log.Debug("将PROFINET变量视图列表转化为PROFINET变量节点列表...");

            List<XmlNode> nodeList = null;

            if (variableJArray != null) {//如果PROFINET变量视图列表不为空

                if (variableJArray.Count >= 1) {//如果PROFINET变量视图列表中的元素数量大于等于1

                    nodeList = new List<XmlNode>();

                    //遍历PROFINET变量视图列表
                    foreach (JToken variableJToken in variableJArray) {
                        // The single-view overload returns an element whenever it returns, so each
                        // view adds one VAR node, in array order.
                        XmlNode node = ToNode(doc, parentNode, variableJToken);//将PROFINET变量视图转化为PROFINET变量节点
                        if (node != null) {//如果PROFINET变量节点不为空
                            nodeList.Add(node);//添加到PROFINET变量节点列表中
                        }
                    }
                }
            }

            log.Debug("转化完成");

            // Null is returned instead of an empty list, so callers must test for null.
            if (nodeList != null && nodeList.Count > 0) {
                return nodeList;
            } else {
                return null;
            }
        }

        /// <summary>
        /// 将PROFINET变量视图转化为PROFINET变量节点
        /// </summary>
        /// <param name="doc">XML文档</param>
        /// <param name="parentNode">父节点（也可以是XML文档）</param>
        /// <param name="variableJToken">PROFINET变量视图</param>
        /// <returns>PROFINET变量节点</returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken variableJToken) {

            log.Debug("将PROFINET变量视图转化为PROFINET变量节点...");

            // The element belongs to doc and is not attached here; the caller appends it.
            XmlNode varNode = doc.CreateElement("VAR");

            string name = variableJToken.Value<string>("Name");
            XmlAttribute nameAttr = doc.CreateAttribute("name");
            nameAttr.Value = name;
            varNode.Attributes.Append(nameAttr);

            // The DataType value is written under the attribute name mode.
            string dataType = variableJToken.Value<string>("DataType");
            XmlAttribute modeAttr = doc.CreateAttribute("mode");
            modeAttr.Value = dataType;
            varNode.Attributes.Append(modeAttr);

            // AddrOffset and BitOffset are read as strings, so a numeric JSON value such as 12 is
            // written as "12" with no range check.
            string addrOffset = variableJToken.Value<string>("AddrOffset");
            XmlAttribute addrOffsetAttr = doc.CreateAttribute("addr_offset");
            addrOffsetAttr.Value = addrOffset;
            varNode.Attributes.Append(addrOffsetAttr);

            string bitOffset = variableJToken.Value<string>("BitOffset");
            XmlAttribute bitOffsetAttr = doc.CreateAttribute("bit_offset");
            bitOffsetAttr.Value = bitOffset;
            varNode.Attributes.Append(bitOffsetAttr);

            // An OPC value of true gives opc="1" and false gives opc="0".
            bool opc = variableJToken.Value<bool>("OPC");
            XmlAttribute opcAttr = doc.CreateAttribute("opc");
            opcAttr.Value = opc ? "1" : "0";
            varNode.Attributes.Append(opcAttr);

            // The OrderNumber value is written under the attribute name slot; an integer 3 in the
            // view becomes slot="3".
            string orderNumber = variableJToken.Value<string>("OrderNumber");
            XmlAttribute slotAttr = doc.CreateAttribute("slot");
            slotAttr.Value = orderNumber;
            varNode.Attributes.Append(slotAttr);

            return varNode;
        }
    }
}
