/*
 * Writes one slave JSON object back as an MB_SLAVE element, the inverse of the slave XML reader.
 * It sets id, enable, interface and a fixed type on the element. It then appends an ARG child with
 * polling settings, a COM child with serial settings and its own ARG child, and a GROUP child
 * holding the VAR nodes built by the injected variable writer plus the byte and string order
 * settings. The element is returned without being appended anywhere, so the caller places it in
 * the document.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "MBSXmlWriter", Type = typeof(IMBSXmlWriter))]
    public class MBSXmlWriterImpl : IMBSXmlWriter
    {
        ///<summary>获取或设置变量默认Xml写入器</summary>
        [AppResource("MBSVariableXmlWriter")]
        public IMBSVariableXmlWriter VariableXmlWriter;

        public XmlNode ToNode(XmlDocument doc,XmlNode parentNode, JToken mbsJToken)
        {
            // 插入节点
            XmlNode mbsNode = doc.CreateElement("MB_SLAVE");

            // id
            string modbusId = mbsJToken.Value<string>("Position");
            XmlAttribute id = doc.CreateAttribute("id");
            id.Value = modbusId;
            mbsNode.Attributes.Append(id);

            // 是否正在使用
            bool enable = mbsJToken.Value<bool>("Enable");
            XmlAttribute enableAttr = doc.CreateAttribute("enable");
            enableAttr.Value = enable ? "1" : "0";
            mbsNode.Attributes.Append(enableAttr);

            // 通讯接口
            string interfaceValue = mbsJToken.Value<string>("Protocol");
            XmlAttribute interfaceAttr = doc.CreateAttribute("interface");
            interfaceAttr.Value = interfaceValue;
            mbsNode.Attributes.Append(interfaceAttr);

            // 设备类型
            XmlAttribute typeAttr = doc.CreateAttribute("type");
            // The device type is always written as "2" whatever the JSON holds, and the reader
            // does not read it back.
            typeAttr.Value = "2";
            mbsNode.Attributes.Append(typeAttr);

            // 插入设备参数配置节点
            string delayTime = mbsJToken.Value<string>("DelayTime");
            XmlNode argNode = doc.CreateElement("ARG");
            XmlAttribute delayAttr = doc.CreateAttribute("delay_time");
            delayAttr.Value = delayTime;
            argNode.Attributes.Append(delayAttr);
            string timeout = mbsJToken.Value<string>("Timeout");
            XmlAttribute timeoutAttrr = doc.CreateAttribute("timeout");
            timeoutAttrr.Value = timeout;
            argNode.Attributes.Append(timeoutAttrr);
            string port = mbsJToken.Value<string>("Port");
            XmlAttribute portAttr = doc.CreateAttribute("port");
            portAttr.Value = port;
            argNode.Attributes.Append(portAttr);
            // This ARG is a direct child of MB_SLAVE, which is where the reader's
            // SelectSingleNode("ARG") looks for it.
            mbsNode.AppendChild(argNode);

            // 插入串口配置节点
            XmlNode comNode = doc.CreateElement("COM");
            string comType = mbsJToken.Value<string>("PortType");
            XmlAttribute commTypeAttr = doc.CreateAttribute("type");
            commTypeAttr.Value = comType;
            comNode.Attributes.Append(commTypeAttr);
            string comTypeName = mbsJToken.Value<string>("PortTypeName");
            XmlAttribute commTypeNameAttr = doc.CreateAttribute("mode");
            commTypeNameAttr.Value = comTypeName;
            comNode.Attributes.Append(commTypeNameAttr);
            string comPath = mbsJToken.Value<string>("Path");
            XmlAttribute commPathAttr = doc.CreateAttribute("path");
            commPathAttr.Value = comPath;
            comNode.Attributes.Append(commPathAttr);
            // COM enable and slot are fixed at "1" and "0", and the reader ignores both.
            XmlAttribute comEnableAttr = doc.CreateAttribute("enable");
            comEnableAttr.Value = "1";
            comNode.Attributes.Append(comEnableAttr);
            XmlAttribute comSlotAttr = doc.CreateAttribute("slot");
            comSlotAttr.Value = "0";
            comNode.Attributes.Append(comSlotAttr);
            mbsNode.AppendChild(comNode);

            //插入串口配置子节点
            XmlNode comArgNode = doc.CreateElement("ARG");
            string baudRate = mbsJToken.Value<string>("BaudRate");
            XmlAttribute baudRateAttr = doc.CreateAttribute("baudrate");
            baudRateAttr.Value = baudRate;
            comArgNode.Attributes.Append(baudRateAttr);
            string dataBit = mbsJToken.Value<string>("DataBit");
            XmlAttribute dataBitAttr = doc.CreateAttribute("databit");
            dataBitAttr.Value = dataBit;
            comArgNode.Attributes.Append(dataBitAttr);
            string checkBit = mbsJToken.Value<string>("CheckBit");
            XmlAttribute checkBitAttr = doc.CreateAttribute("checkbit");
            checkBitAttr.Value = checkBit;
            comArgNode.Attributes.Append(checkBitAttr);
            string stopBit = mbsJToken.Value<string>("StopBit");
            XmlAttribute stopBitAttr = doc.CreateAttribute("stopbit");
            stopBitAttr.Value = stopBit;
            comArgNode.Attributes.Append(stopBitAttr);
            // The serial ARG goes under COM, matching the reader's COM/ARG lookup.
            comNode.AppendChild(comArgNode);         

            // 插入数据类型组
            XmlNode groupNode = doc.CreateElement("GROUP");

            // 插入变量组
            int variableCount = 0;
            // A missing or empty VariableList writes a GROUP with no VAR children and count "0".
            JArray variableJArray = mbsJToken["VariableList"] as JArray;
            if (variableJArray != null && variableJArray.Count > 0)
            {
                variableCount = variableJArray.Count;

                // 修改变量的变量组排序顺序
                List<XmlNode> variableNodeList = VariableXmlWriter.ToNode(doc,groupNode,variableJArray); 
                if (variableNodeList!=null && variableNodeList.Count > 0)
                {
                    foreach(XmlNode variableNode in variableNodeList)
                    groupNode.AppendChild(variableNode);
                }
            }
            // count is the JSON array length, which equals the number of VAR children because the
            // variable writer yields one node per entry: three variables give count "3" and slots
            // 0 to 2.
            XmlAttribute countAttr = doc.CreateAttribute("count");
            countAttr.Value = variableCount.ToString();
            groupNode.Attributes.Append(countAttr);
            // The group slot is fixed at "0", and the reader does not read count or slot.
            XmlAttribute groupSlotAttr = doc.CreateAttribute("slot");
            groupSlotAttr.Value = "0";
            groupNode.Attributes.Append(groupSlotAttr);
            // These keys are the names the reader produced, so reading and then writing a slave
            // keeps these values.
            string byte16Order = mbsJToken.Value<string>("Byte16Order");
            XmlAttribute byte16OrderAttr = doc.CreateAttribute("byte16_order");
            byte16OrderAttr.Value = byte16Order;
            groupNode.Attributes.Append(byte16OrderAttr);
            string byte32Order = mbsJToken.Value<string>("Byte32Order");
            XmlAttribute byte32OrderAttr = doc.CreateAttribute("byte32_order");
            byte32OrderAttr.Value = byte32Order;
            groupNode.Attributes.Append(byte32OrderAttr);
            string byte64Order = mbsJToken.Value<string>("Byte64Order");
            XmlAttribute byte64OrderAttr = doc.CreateAttribute("byte64_order");
            byte64OrderAttr.Value = byte64Order;
            groupNode.Attributes.Append(byte64OrderAttr);
            string strOrder = mbsJToken.Value<string>("StringOrder");
            XmlAttribute strOrderAttr = doc.CreateAttribute("str_order");
            strOrderAttr.Value = strOrder;
            groupNode.Attributes.Append(strOrderAttr);
            string strCodec = mbsJToken.Value<string>("StringEncode");
            XmlAttribute strCodecAttr = doc.CreateAttribute("str_codec");
            strCodecAttr.Value = strCodec;
            groupNode.Attributes.Append(strCodecAttr);
            mbsNode.AppendChild(groupNode);

            return mbsNode;
        }

    }
}
