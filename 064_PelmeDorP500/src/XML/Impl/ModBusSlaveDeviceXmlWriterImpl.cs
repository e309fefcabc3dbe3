/*
 * Builds the XML SLAVE element for a Modbus slave device from its JSON view, the reverse of the
 * Modbus reader. ToNode copies device keys into attributes on SLAVE and the TCP keys onto a single
 * ARG child. It then appends whatever elements the injected variable group writer returns for
 * GroupList. Apart from Count, values are copied without fallbacks, and the finished element is
 * returned unattached for the caller to place.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml;

using NLog;
using NLog.Fluent;

using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using PelmeDor.Common.XML;

namespace PelmeDor.P500.XML.Impl
{
    [AppService(Names = new string[] { "ModBusSlaveDeviceXmlWriter" }, Types = new Type[] { typeof(IModBusSlaveDeviceXmlWriter) })]
    public class ModBusSlaveDeviceXmlWriterImpl: IModBusSlaveDeviceXmlWriter
    {
        [AppResource("ModBusVariableGroupXmlWriter")]
        public IModBusVariableGroupXmlWriter GroupService = null;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        // Values are read with Value<string>, so integers stored by the reader come back as text:
        // an OrderNumber of 3 becomes "3" and a TCPTimeout of 1000 becomes "1000". The children of
        // SLAVE end up as ARG followed by the group elements.
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken deviceJToken)
        {
            log.Debug("将MODBUS从站设备视图转化为MODBUS从站设备节点...");

            XmlNode deviceNode = doc.CreateElement("SLAVE");

            /**
             设备属性:设备类型
             */
            string type = deviceJToken.Value<string>("DeviceType");
            // These JSON-to-XML name pairs must stay aligned with ModBusSlaveDeviceXmlReaderImpl,
            // which reads type, name, interface, id, slot and count back into the same keys.
            XmlAttribute typeAttri = doc.CreateAttribute("type");
            typeAttri.Value = type;
            deviceNode.Attributes.Append(typeAttri);

            /**
             设备属性:设备类型名称
             */
            string typeName = deviceJToken.Value<string>("DeviceTypeName");
            XmlAttribute NameAttri = doc.CreateAttribute("name");
            NameAttri.Value = typeName;
            deviceNode.Attributes.Append(NameAttri);

            /**
             设备属性:通信协议
             */
            string protocol = deviceJToken.Value<string>("Protocol");
            XmlAttribute protocolAttri = doc.CreateAttribute("interface");
            protocolAttri.Value = protocol;
            deviceNode.Attributes.Append(protocolAttri);

            /**
            设备属性:位置全称
            */
            string positionName = deviceJToken.Value<string>("PositionName");
            XmlAttribute positionNameAttri = doc.CreateAttribute("id");
            positionNameAttri.Value = positionName;
            deviceNode.Attributes.Append(positionNameAttri);

            /**
            设备属性:顺序 
            */
            string orderNumber = deviceJToken.Value<string>("OrderNumber");
            XmlAttribute orderNumberAttri = doc.CreateAttribute("slot");
            orderNumberAttri.Value = orderNumber;
            deviceNode.Attributes.Append(orderNumberAttri);

            /**
            设备属性:LOC数量
            */
            string count = deviceJToken.Value<string>("Count");
            // A missing, null or empty Count becomes "0". This is the only key in this method
            // given a fallback; the other keys are copied without one.
            if(string.IsNullOrEmpty(count))
            {
                count = "0";
            }
            XmlAttribute countAttri = doc.CreateAttribute("count");
            countAttri.Value = count;
            deviceNode.Attributes.Append(countAttri);

            /**
             设备属性:浮点数传输顺序
             */
            string byte16Order = deviceJToken.Value<string>("Byte16Order");
            // The seven ordering, encoding and function-code values are written on SLAVE itself,
            // not on ARG, under the names the reader looks up: byte16_order, byte32_order,
            // byte64_order, str_order, str_codec, w_coil_fuc and w_hold_fuc.
            XmlAttribute byte16OrderAttri = doc.CreateAttribute("byte16_order");
            byte16OrderAttri.Value = byte16Order;
            deviceNode.Attributes.Append(byte16OrderAttri);
            string byte32Order = deviceJToken.Value<string>("Byte32Order");
            XmlAttribute byte32OrderAttri = doc.CreateAttribute("byte32_order");
            byte32OrderAttri.Value = byte32Order;
            deviceNode.Attributes.Append(byte32OrderAttri);
            string byte64Order = deviceJToken.Value<string>("Byte64Order");
            XmlAttribute byte64OrderAttri = doc.CreateAttribute("byte64_order");
            byte64OrderAttri.Value = byte64Order;
            deviceNode.Attributes.Append(byte64OrderAttri);
            string strOrder = deviceJToken.Value<string>("StringOrder");
            XmlAttribute byteStringOrderAttri = doc.CreateAttribute("str_order");
            byteStringOrderAttri.Value = strOrder;
            deviceNode.Attributes.Append(byteStringOrderAttri);
            string strCodec = deviceJToken.Value<string>("StringEncode");
            XmlAttribute strCodecAttri = doc.CreateAttribute("str_codec");
            strCodecAttri.Value = strCodec;
            deviceNode.Attributes.Append(strCodecAttri);
            string writeCoilCode = deviceJToken.Value<string>("WriteSingleCoilCode");
            XmlAttribute writeCoilCodeAttri = doc.CreateAttribute("w_coil_fuc");
            writeCoilCodeAttri.Value = writeCoilCode;
            deviceNode.Attributes.Append(writeCoilCodeAttri);
            string writeHoldCode = deviceJToken.Value<string>("WriteSingleHoldCode");
            XmlAttribute writeHoldCodeAttri = doc.CreateAttribute("w_hold_fuc");
            writeHoldCodeAttri.Value = writeHoldCode;
            deviceNode.Attributes.Append(writeHoldCodeAttri);

            /**
             TCP连接信息
             */
            XmlNode argNode = doc.CreateElement("ARG");

            // Unlike the CI510 writer, this writer produces only one ARG, and it holds just the
            // TCP settings; the reader picks it up with SelectSingleNode("ARG"), which returns the
            // first ARG child.
            string tcpInterval = deviceJToken.Value<string>("TCPInterval");
            XmlAttribute intervalAttri = doc.CreateAttribute("interval");
            intervalAttri.Value = tcpInterval;
            argNode.Attributes.Append(intervalAttri);

            string tcpTimeout = deviceJToken.Value<string>("TCPTimeout");
            XmlAttribute timeoutAttri = doc.CreateAttribute("timeout");
            timeoutAttri.Value = tcpTimeout;
            argNode.Attributes.Append(timeoutAttri);

            string tcpPort = deviceJToken.Value<string>("TCPPort");
            XmlAttribute portAttri = doc.CreateAttribute("tcp_port");
            portAttri.Value = tcpPort;
            argNode.Attributes.Append(portAttri);

            string ipAddress = deviceJToken.Value<string>("IPAddress");
            XmlAttribute ipAddressAttri = doc.CreateAttribute("addr");
            ipAddressAttri.Value = ipAddress;
            argNode.Attributes.Append(ipAddressAttri);

            // addr2 carries the second address. The reader stores an empty string when that
            // attribute is missing, so a round trip keeps the key present.
            string ipAddress2 = deviceJToken.Value<string>("IPAddress2");
            XmlAttribute ipAddress2Attri = doc.CreateAttribute("addr2");
            ipAddress2Attri.Value = ipAddress2;
            argNode.Attributes.Append(ipAddress2Attri);

            deviceNode.AppendChild(argNode);

            /**
            变量组列表
            */
            JArray JGrouopList = deviceJToken["GroupList"] as JArray;
            // GroupList must be a non-empty JSON array; anything else, including a missing key,
            // skips the group writer. The group writer gets SLAVE as parent, but its returned
            // nodes are appended here in order, and a null or empty result adds nothing.
            if(JGrouopList!=null && JGrouopList.Count>0)
            {
                List<XmlNode> nodeList = GroupService.ToNode(doc, deviceNode, JGrouopList);
                if(nodeList!=null && nodeList.Count>0)
                {
                    foreach(XmlNode groupNode in nodeList)
                    {
                        deviceNode.AppendChild(groupNode);
                    }
                }
            }

            log.Debug("转化完成");
            return deviceNode;
        }
    }
}
