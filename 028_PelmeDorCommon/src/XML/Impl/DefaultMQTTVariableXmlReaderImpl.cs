/*
 * Turns VAR XML elements into JSON views of default MQTT variables; the publish-topic reader calls
 * it to build each topic's VariableList. The list overload maps every node through the single-node
 * overload. The single-node overload reads name, mode, type, opc and slot into Name, DataType,
 * IOType, OPC and OrderNumber. A missing attribute is logged as a warning and leaves null, false
 * or 0 in the view.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "DefaultMQTTVariableXmlReader", Type = typeof(IDefaultMQTTVariableXmlReader))]
    public class DefaultMQTTVariableXmlReaderImpl : IDefaultMQTTVariableXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns null for an empty node list, and the publish reader then leaves VariableList
        /// out.
        /// </summary>
        public JArray ToView(XmlNodeList param)
        {
            log.Debug("将默认MQTT变量节点列表转化为默认MQTT变量视图列表...");
            JArray variableJArray = new JArray();
            foreach (XmlNode variableNode in param)
            {
                JToken variableJToken = ToView(variableNode);
                if (variableJToken != null)
                {
                    variableJArray.Add(variableJToken);
                }
            }
            log.Debug("转化完成");
            if (variableJArray.Count > 0)
            {
                return variableJArray;
            }
            return null;
        }

        public JToken ToView(XmlNode param)
        {
            log.Debug("将默认MQTT变量节点转化为默认MQTT变量视图...");
            JToken variableJToken = new JObject();
            //获取变量名称
            string varName = null;
            XmlAttribute varNameAttr = param.Attributes["name"];
            if (varNameAttr != null)
            {
                // Unlike the topic readers, this keeps an empty name as an empty string rather
                // than turning it into null.
                varName = varNameAttr.Value;
            }
            else
            {
                log.Warn("无法获取MQTT变量节点的name属性");
            }
            variableJToken["Name"] = varName;
            //获取变量数据类型
            string dataType = null;
            XmlAttribute modeAttr = param.Attributes["mode"];
            if (modeAttr != null)
            {
                // The mode attribute carries the data type, while the separate type attribute
                // becomes IOType.
                dataType = modeAttr.Value;
            }
            else
            {
                log.Warn("无法获取MQTT变量节点的mode属性");
            }
            variableJToken["DataType"] = dataType;
            //获取变量输入输出类型
            string ioType = null;
            XmlAttribute typeAttr = param.Attributes["type"];
            if (typeAttr != null)
            {
                ioType = typeAttr.Value;
            }
            else
            {
                log.Warn("无法获取MQTT变量节点的type属性");
            }
            variableJToken["IOType"] = ioType;
            //获取OPC属性
            bool opc = false;
            XmlAttribute opcAttr = param.Attributes["opc"];
            if (opcAttr != null)
            {
                string opcAttrValue = opcAttr.Value;
                if (opcAttrValue != null && opcAttrValue.Length > 0)
                {
                    // Only the exact text "1" gives true; "true", "0" and " 1" all give false.
                    opc = opcAttrValue == "1" ? true : false;
                }
                else
                {
                    log.Warn("无法获取MQTT变量节点的opc属性的值字符串");
                }
            }
            else
            {
                log.Warn("无法获取MQTT变量节点的opc属性");
            }
            variableJToken["OPC"] = opc;
            //获取变量序号
            int varOrderNumber = 0;
            XmlAttribute slotAttr = param.Attributes["slot"];
            if (slotAttr != null)
            {
                string slotAttrValue = slotAttr.Value;
                if (slotAttrValue != null && slotAttrValue.Length > 0)
                {
                    // int.Parse throws on non-numeric text, which ends the whole list conversion.
                    varOrderNumber = int.Parse(slotAttrValue);
                }
                else
                {
                    log.Warn("无法获取MQTT变量节点的slot属性的值字符串");
                }
            }
            else
            {
                log.Warn("无法获取MQTT变量节点的slot属性");
            }
            variableJToken["OrderNumber"] = varOrderNumber;
            log.Debug("转化完成");
            return variableJToken;
        }
    }
}
