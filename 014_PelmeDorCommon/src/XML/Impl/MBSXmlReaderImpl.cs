/*
 * Reads one MB_SLAVE element into a flat JSON object for the editor. Attributes come from the
 * element itself, its direct ARG child, COM and COM/ARG, and GROUP, and the variables come from
 * GROUP/VAR through the injected variable reader. Each value starts at a default that an existing
 * attribute overwrites, so every key except VariableList is always set, even when a child element
 * is missing.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "MBSXmlReader", Type = typeof(IMBSXmlReader))]
    public class MBSXmlReaderImpl : IMBSXmlReader
    {
        /// <summary>
        /// It is used only when the node has at least one GROUP/VAR element, so it must be set
        /// before such a node is read.
        /// </summary>
        [AppResource("MBSVariableXmlReader")]
        public IMBSVariableXmlReader VariableXmlReader;

        public JToken ToView(XmlNode mbsNode)
        {
            JToken mbs = new JObject();

            string modbusId = null;
            // id
            XmlAttribute xmIdAttr = mbsNode.Attributes["id"];
            if (xmIdAttr != null)
            {
                modbusId = xmIdAttr.Value;
            }
            // A missing id is stored as a null Position.
            mbs["Position"] = modbusId;

            // 是否正在使用
            bool enable = false;
            XmlAttribute xmEnableAttr = mbsNode.Attributes["enable"];
            if (xmEnableAttr!=null)
            {
                string enableValue = xmEnableAttr.Value;
                // Only "1" enables the slave; any other value or a missing attribute gives false,
                // matching the writer's "1"/"0" output.
                enable = enableValue == "1";
            }
            mbs["Enable"] = enable;
            
            // 通讯协议
            string protocol = "MODBUS_TCP";
            XmlAttribute xmInterfaceAttr = mbsNode.Attributes["interface"];
            if (xmInterfaceAttr != null)
            {
                protocol = xmInterfaceAttr.Value;
            }
            mbs["Protocol"] = protocol;

            int delayTime = 0;
            int timeout = 1000;
            string ipPort = "502";
            // Selects only a direct ARG child of the slave; the ARG under COM is read separately
            // below.
            XmlNode mbrgNode = mbsNode.SelectSingleNode("ARG");
            if (mbrgNode != null)
            {
                // delay_time and timeout are parsed to int and fall back to 0 and 1000 when
                // missing or empty; non-numeric text makes int.Parse throw.
                XmlAttribute xmDelayTimeAttr = mbrgNode.Attributes["delay_time"];
                if (xmDelayTimeAttr != null)
                {
                    string value = xmDelayTimeAttr.Value;
                    if (value != null && value.Length > 0)
                        delayTime = int.Parse(value);
                }

                XmlAttribute xmTimeoutAttr = mbrgNode.Attributes["timeout"];
                if (xmTimeoutAttr != null)
                {
                    string value = xmTimeoutAttr.Value;
                    if (value != null && value.Length > 0)
                        timeout = int.Parse(value);
                }

                XmlAttribute xmPortAttr = mbrgNode.Attributes["port"];
                if (xmPortAttr != null)
                {
                    // The port is kept as text without parsing or a length check, so any present
                    // attribute replaces the default "502".
                    ipPort = xmPortAttr.Value;
                }
            }
            mbs["DelayTime"] = delayTime;
            mbs["Timeout"] = timeout;
            mbs["Port"] = ipPort;

            // Serial defaults apply when COM or any of its attributes is absent; all serial values
            // stay strings, unlike DelayTime and Timeout.
            string portType = "0";
            string portTypeName = "RS485";
            string path = "ttymxc4";
            string baudRate = "9600";
            string dataBit = "8";
            string checkBit = "None";
            string stopBit = "1";
            XmlNode mbcomNode = mbsNode.SelectSingleNode("COM");
            if (mbcomNode != null)
            {
                XmlAttribute xmTypeAttr = mbcomNode.Attributes["type"];
                if (xmTypeAttr != null)
                    portType = xmTypeAttr.Value;

                // The mode attribute supplies PortTypeName, while type supplies PortType.
                XmlAttribute xmModeAttr = mbcomNode.Attributes["mode"];
                if (xmModeAttr != null)
                    portTypeName = xmModeAttr.Value;

                XmlAttribute xmPathAttr = mbcomNode.Attributes["path"];
                if (xmPathAttr != null)
                    path = xmPathAttr.Value;

                // baudrate, databit, checkbit and stopbit come from COM/ARG; without that child
                // all four keep their defaults.
                XmlNode arg = mbcomNode.SelectSingleNode("ARG");
                if(arg != null)
                {
                    XmlAttribute xmBaudrateAttr = arg.Attributes["baudrate"];
                    if (xmBaudrateAttr != null)                    
                        baudRate = xmBaudrateAttr.Value;

                    XmlAttribute xmDatabitAttr = arg.Attributes["databit"];
                    if(xmDatabitAttr != null)
                        dataBit = xmDatabitAttr.Value;

                    XmlAttribute xmCheckbitAttr = arg.Attributes["checkbit"];
                    if(xmCheckbitAttr != null)
                        checkBit = xmCheckbitAttr.Value;

                    XmlAttribute xmStopbitAttr = arg.Attributes["stopbit"];
                    if(xmStopbitAttr != null)
                        stopBit = xmStopbitAttr.Value;
                }
            }
            mbs["PortType"] = portType;
            mbs["PortTypeName"] = portTypeName;
            mbs["Path"] = path;
            mbs["BaudRate"] = baudRate;
            mbs["DataBit"] = dataBit;
            mbs["CheckBit"] = checkBit;
            mbs["StopBit"] = stopBit;

            // Byte order settings and str_order default to "1", and str_codec defaults to "0",
            // when GROUP or an attribute is absent.
            string byte16Order = "1";
            string byte32Order = "1";
            string byte64Order = "1";
            string strOrder = "1";
            string strCodec = "0";

            XmlNode groupNode = mbsNode.SelectSingleNode("GROUP");
            if (groupNode != null)
            {
                XmlAttribute xmLanagefileAttr = groupNode.Attributes["byte16_order"];
                if (xmLanagefileAttr != null)
                    byte16Order = xmLanagefileAttr.Value;

                XmlAttribute xmByteOrderAttr = groupNode.Attributes["byte32_order"];
                if (xmByteOrderAttr != null)
                    byte32Order = xmByteOrderAttr.Value;

                XmlAttribute xmIntOrderAttr = groupNode.Attributes["byte64_order"];
                if (xmIntOrderAttr != null)
                    byte64Order = xmIntOrderAttr.Value;

                XmlAttribute xmStrOrderAttr = groupNode.Attributes["str_order"];
                if (xmStrOrderAttr != null)
                    strOrder = xmStrOrderAttr.Value;

                XmlAttribute xmStrCodecAttr = groupNode.Attributes["str_codec"];
                if (xmStrCodecAttr != null)
                    strCodec = xmStrCodecAttr.Value;
            }
            mbs["Byte16Order"] = byte16Order;
            mbs["Byte32Order"] = byte32Order;
            mbs["Byte64Order"] = byte64Order;
            // str_order and str_codec are exposed as StringOrder and StringEncode, the names the
            // writer reads back.
            mbs["StringOrder"] = strOrder;
            mbs["StringEncode"] = strCodec;

            // 变量列表
            XmlNodeList variableNodeList = mbsNode.SelectNodes("GROUP/VAR");
            // VariableList is added only when GROUP/VAR matches an element and the reader returns
            // a non-empty array; otherwise the key is absent.
            if (variableNodeList != null && variableNodeList.Count > 0)
            {
                JArray variableJArray = VariableXmlReader.ToView(variableNodeList);
                if (variableJArray != null && variableJArray.Count > 0)
                    mbs["VariableList"] = variableJArray;
            }

            return mbs;
        }
    }
}
