/*
 * Builds the XML SLAVE element for a CI510 slave device from its JSON view. ToNode copies
 * device-level keys into attributes on SLAVE. It puts the TCP settings on an ARG child and the
 * port settings on a COM child, with a nested ARG for the serial line. Last, it appends the
 * elements that the injected LOC writer produces for LOCList. The element is created in the given
 * document but returned unattached, so the caller decides where it goes.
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

namespace PelmeDor.P500.XML.Impl
{
    [AppService(Name = "CI510SlaveDeviceXmlWriter", Type = typeof(ICI510SlaveDeviceXmlWriter))]
    public class CI510SlaveDeviceXmlWriterImpl : ICI510SlaveDeviceXmlWriter
    {
        [AppResource("ChannelGroupXmlWriter")]
        public IChannelGroupXmlWriter ModuleWriter = null;
        [AppResource("LOCXmlWriter")]
        public ILOCXmlWriter LOCXmlWriter = null;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Fields are read with Value&lt;string&gt;, so numeric JSON values come through as text:
        /// an OrderNumber of 3 becomes slot="3". The children of SLAVE end up in the order ARG,
        /// then COM, then the LOC elements.
        /// </summary>
        public XmlNode ToNode(XmlDocument doc,XmlNode parenNode, JToken deviceJToken)
        {
            log.Debug("将CI510从站设备视图转化为CI510从站设备节点...");

            XmlNode deviceNode = doc.CreateElement("SLAVE");

            //基本信息
            string type= deviceJToken.Value<string>("DeviceType");
            // JSON keys and XML attribute names differ: DeviceType becomes type, DeviceTypeName
            // becomes name, Protocol becomes interface, PositionName becomes id and OrderNumber
            // becomes slot, so any reader of this element must use the XML names.
            XmlAttribute typeAttri = doc.CreateAttribute("type");
            typeAttri.Value = type;
            deviceNode.Attributes.Append(typeAttri);

            string name = deviceJToken.Value<string>("DeviceTypeName");
            XmlAttribute nameAttri = doc.CreateAttribute("name");
            nameAttri.Value = name;
            deviceNode.Attributes.Append(nameAttri);

            string protocol = deviceJToken.Value<string>("Protocol");
            XmlAttribute protocolAttri = doc.CreateAttribute("interface");
            protocolAttri.Value = protocol;
            deviceNode.Attributes.Append(protocolAttri);

            string positionName = deviceJToken.Value<string>("PositionName");
            XmlAttribute positionNameAttri = doc.CreateAttribute("id");
            positionNameAttri.Value = positionName;
            deviceNode.Attributes.Append(positionNameAttri);

            string orderNumber = deviceJToken.Value<string>("OrderNumber");
            XmlAttribute orderNumberAttri = doc.CreateAttribute("slot");
            orderNumberAttri.Value = orderNumber;
            deviceNode.Attributes.Append(orderNumberAttri);

            // Count is the only device-level value with a fallback: a missing, null or empty Count
            // is written as "0", while the other device-level keys are copied as they are.
            string count = deviceJToken.Value<string>("Count");
            if(string.IsNullOrEmpty(count))
            {
                count = "0";
            }
            XmlAttribute countAttri = doc.CreateAttribute("count");
            countAttri.Value = count;
            deviceNode.Attributes.Append(countAttri);

            //TCP信息
            XmlNode TCPArgNode = doc.CreateElement("ARG");

            // This ARG is a direct child of SLAVE, so SelectSingleNode("ARG") on SLAVE finds it
            // rather than the serial ARG nested under COM.
            string tcpInterval= deviceJToken.Value<string>("TCPInterval");
            XmlAttribute tcpIntervalAttri = doc.CreateAttribute("interval");
            tcpIntervalAttri.Value = tcpInterval;
            TCPArgNode.Attributes.Append(tcpIntervalAttri);

            string tcpTimeout = deviceJToken.Value<string>("TCPTimeout");
            XmlAttribute tcpTimeoutAttri = doc.CreateAttribute("timeout");
            tcpTimeoutAttri.Value = tcpTimeout;
            TCPArgNode.Attributes.Append(tcpTimeoutAttri);

            string tcpPort = deviceJToken.Value<string>("TCPPort");
            XmlAttribute tcpPortAttri = doc.CreateAttribute("tcp_port");
            tcpPortAttri.Value = tcpPort;
            TCPArgNode.Attributes.Append(tcpPortAttri);

            string ipAddress = deviceJToken.Value<string>("IPAddress");
            XmlAttribute ipAddressAttri = doc.CreateAttribute("addr");
            ipAddressAttri.Value = ipAddress;
            TCPArgNode.Attributes.Append(ipAddressAttri);

            // IPAddress2 is copied to addr2 with no check, like the other TCP keys.
            string ipAddress2 = deviceJToken.Value<string>("IPAddress2");
            XmlAttribute ipAddress2Attri = doc.CreateAttribute("addr2");
            ipAddress2Attri.Value = ipAddress2;
            TCPArgNode.Attributes.Append(ipAddress2Attri);

            deviceNode.AppendChild(TCPArgNode);

            //COM信息
            XmlNode COMArgNode = doc.CreateElement("COM");

            // COM mixes view data from PortType, PortTypeName, Path, RTUInterval and RTUTimeout
            // with two constants, enable="1" and slot="1", which are written for every device
            // whatever the view holds.
            string portType = deviceJToken.Value<string>("PortType");
            XmlAttribute portTypeAttri = doc.CreateAttribute("type");
            portTypeAttri.Value = portType;
            COMArgNode.Attributes.Append(portTypeAttri);

            string mode = deviceJToken.Value<string>("PortTypeName");
            XmlAttribute modeAttri = doc.CreateAttribute("mode");
            modeAttri.Value = mode;
            COMArgNode.Attributes.Append(modeAttri);

            string path = deviceJToken.Value<string>("Path");
            XmlAttribute pathAttri = doc.CreateAttribute("path");
            pathAttri.Value = path;
            COMArgNode.Attributes.Append(pathAttri);

            XmlAttribute enableAttri = doc.CreateAttribute("enable");
            enableAttri.Value = "1";
            COMArgNode.Attributes.Append(enableAttri);

            // The interval and timeout here come from the RTU keys, separate from the TCP pair
            // written on ARG, so the two links carry their own timing.
            string rtuInterval = deviceJToken.Value<string>("RTUInterval");
            XmlAttribute rtuIntervalAttri = doc.CreateAttribute("interval");
            rtuIntervalAttri.Value = rtuInterval;
            COMArgNode.Attributes.Append(rtuIntervalAttri);

            string rtuTimeout = deviceJToken.Value<string>("RTUTimeout");
            XmlAttribute rtuTimeoutAttri = doc.CreateAttribute("timeout");
            rtuTimeoutAttri.Value = rtuTimeout;
            COMArgNode.Attributes.Append(rtuTimeoutAttri);

            XmlAttribute slotAttri = doc.CreateAttribute("slot");
            slotAttri.Value = "1";
            COMArgNode.Attributes.Append(slotAttri);

            deviceNode.AppendChild(COMArgNode);

            //串口设置
            XmlNode serialArgNode = doc.CreateElement("ARG");

            // The serial ARG goes under COM, not SLAVE. Appending it after COM is already attached
            // to SLAVE still places it in the same tree.
            string baudRate = deviceJToken.Value<string>("BaudRate");
            XmlAttribute baudRateAttri = doc.CreateAttribute("baudrate");
            baudRateAttri.Value = baudRate;
            serialArgNode.Attributes.Append(baudRateAttri);

            string dataBit = deviceJToken.Value<string>("DataBit");
            XmlAttribute dataBitAttri = doc.CreateAttribute("databit");
            dataBitAttri.Value = dataBit;
            serialArgNode.Attributes.Append(dataBitAttri);

            string checkBit = deviceJToken.Value<string>("CheckBit");
            XmlAttribute checkBitAttri = doc.CreateAttribute("checkbit");
            checkBitAttri.Value = checkBit;
            serialArgNode.Attributes.Append(checkBitAttri);

            string stopBit = deviceJToken.Value<string>("StopBit");
            XmlAttribute stopBitAttri = doc.CreateAttribute("stopbit");
            stopBitAttri.Value = stopBit;
            serialArgNode.Attributes.Append(stopBitAttri);

            COMArgNode.AppendChild(serialArgNode);

            //LOC列表
            JArray LOCList = deviceJToken["LOCList"] as JArray;
            // A missing LOCList, or one that is not a JSON array, becomes null through the as cast
            // and is skipped, as is an empty array; SLAVE then holds only ARG and COM.
            if (LOCList != null && LOCList.Count > 0)
            {
                // The LOC writer receives SLAVE as the parent, but its nodes are appended here one
                // by one in the order returned; a null or empty result adds nothing.
                List<XmlNode> LOCListNode = LOCXmlWriter.ToNode(doc, deviceNode, LOCList);
                if (LOCListNode != null && LOCListNode.Count > 0)
                {
                    foreach (XmlNode LOCNode in LOCListNode)
                    {
                        deviceNode.AppendChild(LOCNode);
                    }
                }
            }

            log.Debug("转化完成");
            return deviceNode;
        }
    }
}
