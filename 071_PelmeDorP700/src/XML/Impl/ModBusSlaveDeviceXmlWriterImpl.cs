/*
 * Builds one LOC element from a JSON device object, reading the keys the ModBus slave device
 * reader produces. Every scalar key gets an attribute on LOC or on a single ARG child, whether or
 * not the key is present. ETH, COM and GROUP children come from three writer services and are
 * added only when the matching list is a non-empty array. Children are appended in a fixed order:
 * ARG first, then all ETH nodes, all COM nodes and all group nodes.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

using System;
using System.Collections.Generic;
using System.Xml;

using Newtonsoft.Json.Linq;
using PelmeDor.P700.XML.Slave.ModBus;
using PelmeDor.Common.XML;

namespace PelmeDor.P700.XML.Impl
{
    [AppService(
        Names = new string[] { "ModBusSlaveDeviceXmlWriter" },
        Types = new Type[] { typeof(IModBusSlaveDeviceXmlWriter) })]
    public class ModBusSlaveDeviceXmlWriterImpl : IModBusSlaveDeviceXmlWriter
    {
        [AppResource("ModBusSlaveETHXmlWriter")]
        public IETHXmlWriter ETHService;
        [AppResource("ModBusSlaveCOMXmlWriter")]
        public ICOMXmlWriter COMService;
        [AppResource("ModBusVariableGroupXmlWriter")]
        public IModBusVariableGroupXmlWriter GroupService;

        // doc is used only to create nodes. The returned LOC is not attached to any parent here,
        // so the caller has to append it.
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param)
        {

            XmlNode locat = doc.CreateElement("LOC");

            XmlAttribute attType = doc.CreateAttribute("type");
            attType.Value = param.Value<string>("DeviceType");
            locat.Attributes.Append(attType);

            XmlAttribute attName = doc.CreateAttribute("name");
            attName.Value = param.Value<string>("DeviceTypeName");
            locat.Attributes.Append(attName);

            XmlAttribute attInterface = doc.CreateAttribute("interface");
            attInterface.Value = param.Value<string>("Protocol");
            locat.Attributes.Append(attInterface);

            XmlAttribute attID = doc.CreateAttribute("id");
            attID.Value = param.Value<string>("PositionName");
            locat.Attributes.Append(attID);

            XmlAttribute attOrder = doc.CreateAttribute("slot");
            // OrderNumber is usually an integer in the JSON. Value<string> converts it, so 3 is
            // written as slot="3", which the reader parses back to 3.
            attOrder.Value = param.Value<string>("OrderNumber");
            locat.Attributes.Append(attOrder);

            string count = param.Value<string>("Count");
            // A missing or empty Count is written as "0" instead of empty text, so the reader's
            // int.Parse on count gets a number. "12" passes through unchanged.
            if (count == null || count.Length < 1)
            {
                count = "0";
            }
            XmlAttribute attCount = doc.CreateAttribute("count");
            attCount.Value = count;
            locat.Attributes.Append(attCount);

            // 字节序
            string byte16_order = param.Value<string>("Byte16Order");
            // The order, encoding and write-code values are copied as given with no fallback. The
            // reader, by contrast, fills in "1", "0", "5" and "6" when the attributes are absent.
            XmlAttribute attByte16Order = doc.CreateAttribute("byte16_order");
            attByte16Order.Value = byte16_order;
            locat.Attributes.Append(attByte16Order);

            string byte32_order = param.Value<string>("Byte32Order");
            XmlAttribute attByte32Order = doc.CreateAttribute("byte32_order");
            attByte32Order.Value = byte32_order;
            locat.Attributes.Append(attByte32Order);

            string byte64_order = param.Value<string>("Byte64Order");
            XmlAttribute attByte64Order = doc.CreateAttribute("byte64_order");
            attByte64Order.Value = byte64_order;
            locat.Attributes.Append(attByte64Order);

            string str_order = param.Value<string>("StringOrder");
            XmlAttribute attStrOrder = doc.CreateAttribute("str_order");
            attStrOrder.Value = str_order;
            locat.Attributes.Append(attStrOrder);

            string str_codec = param.Value<string>("StringEncode");
            XmlAttribute attStrCodec = doc.CreateAttribute("str_codec");
            attStrCodec.Value = str_codec;
            locat.Attributes.Append(attStrCodec);

            string write_single_coil_fuc = param.Value<string>("WriteSingleCoilCode");
            XmlAttribute attWriteSingleCoilFuc = doc.CreateAttribute("w_coil_fuc");
            attWriteSingleCoilFuc.Value = write_single_coil_fuc;
            locat.Attributes.Append(attWriteSingleCoilFuc);

            string write_single_hold_fuc = param.Value<string>("WriteSingleHoldCode");
            XmlAttribute attWriteSingleHoldFuc = doc.CreateAttribute("w_hold_fuc");
            attWriteSingleHoldFuc.Value = write_single_hold_fuc;
            locat.Attributes.Append(attWriteSingleHoldFuc);


            // ARG is always created with all five attributes and appended before any list
            // children, even when param has none of those keys. Unlike the reader, TCPPort gets no
            // "502" fallback here.
            XmlNode argNode = doc.CreateElement("ARG");
            XmlAttribute attDelay = doc.CreateAttribute("delay_time");
            attDelay.Value = param.Value<string>("DelayTime");
            argNode.Attributes.Append(attDelay);
            XmlAttribute attScan = doc.CreateAttribute("scan_rate");
            attScan.Value = param.Value<string>("ScanRate");
            argNode.Attributes.Append(attScan);
            XmlAttribute attTCPTimeout = doc.CreateAttribute("tcp_timeout");
            attTCPTimeout.Value = param.Value<string>("TCPTimeout");
            argNode.Attributes.Append(attTCPTimeout);
            XmlAttribute attTCPPort = doc.CreateAttribute("tcp_port");
            attTCPPort.Value = param.Value<string>("TCPPort");
            argNode.Attributes.Append(attTCPPort);
            XmlAttribute attAddrType = doc.CreateAttribute("addr_type");
            attAddrType.Value = param.Value<string>("AddrType");
            argNode.Attributes.Append(attAddrType);
            locat.AppendChild(argNode);



            //ETH
            if (param["ETHList"] is JArray ethList)
            {
                // A missing ETHList, or one that is not an array, fails the pattern test above. An
                // empty array is skipped here, so the service is only called with at least one
                // element.
                if (ethList != null && ethList.Count > 0)
                {
                    // locat is passed in as the parent, but this method appends the returned nodes
                    // itself, in the order the service returns them.
                    List<XmlNode> ethNodeList = ETHService.ToNode(doc, locat, ethList);
                    if (ethNodeList != null && ethNodeList.Count > 0)
                    {
                        foreach (XmlNode ethNode in ethNodeList)
                        {
                            locat.AppendChild(ethNode);
                        }
                    }

                }
            }
            

            //COM
            if (param["COMList"] is JArray comList)
            {
                // COM nodes always follow every ETH node because this block runs after the ETH
                // block has appended its children.
                if (comList != null && comList.Count > 0)
                {
                    List<XmlNode> comNodeList = COMService.ToNode(doc, locat, comList);
                    if (comNodeList != null && comNodeList.Count > 0)
                    {
                        foreach (XmlNode comNode in comNodeList)
                        {
                            locat.AppendChild(comNode);
                        }
                    }
                }
            }
            

            if (param["GroupList"] is JArray groupJArray)
            {
                // Group nodes come last. A missing, non-array or empty GroupList leaves LOC
                // without group children.
                if (groupJArray != null && groupJArray.Count > 0)
                {
                    List<XmlNode> groupNodeList = GroupService.ToNode(doc, locat, groupJArray);
                    if (groupNodeList != null && groupNodeList.Count > 0)
                    {
                        foreach (XmlNode groupNode in groupNodeList)
                        {
                            locat.AppendChild(groupNode);
                        }
                    }
                }
            }

            // LOC is returned even when no list children were added, with at least the ARG child
            // attached.
            return locat;
        }
    }
}
