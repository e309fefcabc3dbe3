/*
 * Builds VAR XML elements from system variable JSON views, the reverse of the reader. The list
 * overload converts each view through the single-view overload and keeps the non-null results.
 * Each element gets the attributes name, mode, opc and slot. Elements are created on doc but not
 * appended to parentNode in this code.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "SystemVariableXmlWriter", Type = typeof(ISystemVariableXmlWriter))]
    public class SystemVariableXmlWriterImpl : ISystemVariableXmlWriter
    {
        #region 内部成员

        private static Logger log = LogManager.GetCurrentClassLogger();

        #endregion

        /// <summary>
        /// Returns null for an empty array, so callers must check for null.
        /// </summary>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray variableJArray)
        {
            log.Debug("将系统变量视图列表转化为系统变量节点列表...");
            List<XmlNode> result = new List<XmlNode>();
            // A null variableJArray throws here.
            foreach (JToken variableJToken in variableJArray)
            {
                XmlNode subResult = ToNode(doc, parentNode, variableJToken);
                if (subResult != null) result.Add(subResult);
            }
            log.Debug("转化完成");
            if (result.Count > 0) return result;
            return null;
        }

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken variableJToken)
        {
            log.Debug("将系统变量视图转化为系统变量节点...");
            XmlNode result = doc.CreateElement("VAR");
            string name = variableJToken.Value<string>("Name");
            XmlAttribute nameAttribute = doc.CreateAttribute("name");
            nameAttribute.Value = name;
            result.Attributes.Append(nameAttribute);
            string dataType = variableJToken.Value<string>("DataType");
            // DataType is written as the attribute mode, while the reader looks for data_type, so
            // elements written here do not read back into DataType.
            XmlAttribute dataTypeAttribute = doc.CreateAttribute("mode");
            dataTypeAttribute.Value = dataType;
            result.Attributes.Append(dataTypeAttribute);
            bool opc = variableJToken.Value<bool>("OPC");
            XmlAttribute opcAttribute = doc.CreateAttribute("opc");
            // OPC becomes 1 or 0, the same encoding the reader accepts. A missing OPC key gives
            // false and so 0.
            opcAttribute.Value = opc ? "1" : "0";
            result.Attributes.Append(opcAttribute);
            // OrderNumber is read as text and written as slot. For example, 5 becomes slot="5",
            // and a missing key leaves the value null.
            string orderNumber = variableJToken.Value<string>("OrderNumber");
            XmlAttribute slotAttribute = doc.CreateAttribute("slot");
            slotAttribute.Value = orderNumber;
            result.Attributes.Append(slotAttribute);
            log.Debug("转化完成");
            return result;
        }
    }
}
