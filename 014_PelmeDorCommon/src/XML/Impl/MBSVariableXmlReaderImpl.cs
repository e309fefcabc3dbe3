/*
 * Turns VAR elements of a Modbus slave configuration into JSON objects for the editor. The list
 * overload maps each node through the single-node overload and collects the results. The
 * single-node overload copies the known attributes into keys, parsing the numeric ones, and is the
 * inverse of the variable XML writer.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;
using TorvoLin;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "MBSVariableXmlReader", Type = typeof(IMBSVariableXmlReader))]
    public class MBSVariableXmlReaderImpl : IMBSVariableXmlReader
    {
        public JArray ToView(XmlNodeList variableNodeList)
        {
            JArray variableJArray = new JArray();
            foreach (XmlNode variableNode in variableNodeList)
            {
                JToken variableJToken = this.ToView(variableNode);
                if (variableJToken != null)
                    variableJArray.Add(variableJToken);
            }
            // Returns null instead of an empty array, so an empty node list yields null and
            // callers must test for it.
            if (variableJArray.Count > 0)
                return variableJArray;
            return null;
        }

        public JToken ToView(XmlNode variableNode)
        {
            JToken variable = new JObject();

            // 变量名称
            XmlAttribute xnTypeAttr = variableNode.Attributes["name"];
            // Name, DataType and IOType are added only when their attribute exists, so a missing
            // attribute leaves the key absent rather than null.
            if (xnTypeAttr != null)
                variable["Name"] = xnTypeAttr.Value;

            // 数据类型
            XmlAttribute xmModeAttr = variableNode.Attributes["mode"];
            if (xmModeAttr != null)
                variable["DataType"] = xmModeAttr.Value;

            // IO_类型
            XmlAttribute xmIOTypeAttr = variableNode.Attributes["type"];
            if (xmIOTypeAttr != null)
                variable["IOType"] = xmIOTypeAttr.Value;

            // 从机地址偏移量
            int addressOffset = 0;
            // A missing or empty addr_offset gives 0, so AddrOffset is always present; non-numeric
            // text such as "x" makes int.Parse throw, and bit_offset below works the same way.
            XmlAttribute xmAddrOffsetAttr = variableNode.Attributes["addr_offset"];
            if (xmAddrOffsetAttr != null)
            {
                string value = xmAddrOffsetAttr.Value;
                if (value != null && value.Length > 0)
                    addressOffset = int.Parse(value);
            }
            variable["AddrOffset"] = addressOffset;

            // 位偏移量
            int bitOffset = 0;
            XmlAttribute xmBitOffsetAttr = variableNode.Attributes["bit_offset"];
            if (xmBitOffsetAttr != null)
            {
                string value = xmBitOffsetAttr.Value;
                if (value != null && value.Length > 0)
                    bitOffset = int.Parse(value);
            }
            variable["BitOffset"] = bitOffset;

            // 通过OPC写入
            XmlAttribute xmOPCAttr = variableNode.Attributes["opc"];
            if (xmOPCAttr != null)
            {
                string value = xmOPCAttr.Value;
                // Only the exact text "1" gives true; "0", "true" or any other text gives false,
                // and with no attribute OPC is left out.
                variable["OPC"] = value == "1";
            }

            // 连接槽号
            XmlAttribute xmSlotAttr = variableNode.Attributes["slot"];
            if (xmSlotAttr != null)
            {
                string value = xmSlotAttr.Value;
                if (value != null && value.Length > 0)
                    variable["OrderNumber"] = int.Parse(value);
            }

            return variable;
        }
    }
}
