/*
 * Builds VAR elements from variable JSON objects, the inverse of the variable XML reader. The list
 * overload first renumbers each object's OrderNumber by its position, then builds one node per
 * object through the single-node overload. The nodes come back unattached, and the caller appends
 * them to its group element.
 */
using Mimevan.Tools;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "MBSVariableXmlWriter", Type = typeof(IMBSVariableXmlWriter))]
    public class MBSVariableXmlWriterImpl : IMBSVariableXmlWriter
    {
        public List<XmlNode> ToNode(XmlDocument doc,XmlNode parentNode, JArray variableJArray)
        {
            List<XmlNode> variableNodeList = new List<XmlNode>();

            // 遍历变量
            int OrderNumber = 0;
            foreach (JToken variableJToken in variableJArray)
            {
                // 更改写入顺序
                variableJToken["OrderNumber"] = OrderNumber;
                OrderNumber++;

                // 添加节点
                XmlNode variableNode = this.ToNode(doc,parentNode, variableJToken);
                if(variableNode!= null)
                {
                    variableNodeList.Add(variableNode);
                }
            }

            // An empty input array returns null rather than an empty list.
            if (variableNodeList.Count > 0)
                return variableNodeList;
            return null;
        }

        public XmlNode ToNode(XmlDocument doc,XmlNode parentNode,JToken variableJToken)
        {
            // 添加一个新节点
            XmlNode variableNode = doc.CreateElement("VAR");           

            // 变量名称
            XmlAttribute nameAttr = doc.CreateAttribute("name");
            nameAttr.Value = variableJToken.Value<string>("Name");
            variableNode.Attributes.Append(nameAttr);

            // 数据类型
            XmlAttribute modeAttr = doc.CreateAttribute("mode");
            modeAttr.Value = variableJToken.Value<string>("DataType");
            variableNode.Attributes.Append(modeAttr);

            // IO_类型
            XmlAttribute ioTypeAttr = doc.CreateAttribute("type");
            string ioType = variableJToken.Value<string>("IOType");
            if (ioType != null && ioType.Length > 0)
                ioTypeAttr.Value = ioType;
            variableNode.Attributes.Append(ioTypeAttr);

            // 从机地址偏移量
            XmlAttribute addrOffsetAttr = doc.CreateAttribute("addr_offset");
            // Value<string> converts the integer the reader stored, so AddrOffset 12 becomes "12";
            // BitOffset below works the same way.
            addrOffsetAttr.Value = variableJToken.Value<string>("AddrOffset");
            variableNode.Attributes.Append(addrOffsetAttr);

            // 位偏移量
            XmlAttribute bitOffsetAttr = doc.CreateAttribute("bit_offset");
            bitOffsetAttr.Value = variableJToken.Value<string>("BitOffset");
            variableNode.Attributes.Append(bitOffsetAttr);

            // 通过OPC写入
            bool opc = variableJToken.Value<bool>("OPC");
            XmlAttribute opcAttr = doc.CreateAttribute("opc");
            opcAttr.Value = opc ? "1" : "0";
            variableNode.Attributes.Append(opcAttr);

            // 连接槽号
            XmlAttribute slotAttr = doc.CreateAttribute("slot");
            slotAttr.Value = variableJToken.Value<string>("OrderNumber");
            variableNode.Attributes.Append(slotAttr);

            return variableNode;
        }
    }
}
