/*
 * Writes ModBus COM port JSON back to XML, as the inverse of the COM port reader. Each token
 * becomes a COM element with type, mode, enable, slot and count attributes, an ARG child holding
 * the serial settings, and SLAVE children produced by the injected PLC device writer. Nodes are
 * created in doc but returned unattached, and the list overload returns null when the input array
 * is empty.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.P700.XML.Impl
{
    [AppService(
        Names = new string[] { "ModBusCOMPortXmlWriter" },
        Types = new System.Type[] { typeof(IModBusCOMPortXmlWriter) })]
    public class ModBusCOMPortXmlWriterImpl : IModBusCOMPortXmlWriter
    {
        [AppResource("ModBusPLCDeviceXmlWriter")]
        public IModBusPLCDeviceXmlWriter DeviceXmlWriter;

        public List<XmlNode> ToNode(
            XmlDocument doc,
            XmlNode parentNode,
            JArray portJArray)
        {
            // The single-token ToNode always returns an element, so the list gets one node per
            // token in input order.
            List<XmlNode> list = new List<XmlNode>();

            foreach (var token in portJArray)
            {
                var pNode = ToNode(doc, parentNode, token);
                if (pNode != null)
                {
                    list.Add(pNode);
                }
            }

            if (list.Count > 0)
            {
                return list;
            }
            return null;
        }

        public XmlNode ToNode(
            XmlDocument doc,
            XmlNode parentNode,
            JToken portJToken)
        {
            var node = doc.CreateElement("COM");

            XmlAttribute portType = doc.CreateAttribute("type");
            portType.Value = portJToken.Value<string>("PortType");
            node.Attributes.Append(portType);

            XmlAttribute portMode = doc.CreateAttribute("mode");
            portMode.Value = portJToken.Value<string>("PortTypeName");
            node.Attributes.Append(portMode);

            XmlAttribute portEnable = doc.CreateAttribute("enable");
            // A missing Enable reads as false and is written as "0". The reader turns only "1"
            // back into true, so the flag survives a round trip.
            bool enable = portJToken.Value<bool>("Enable");
            portEnable.Value = enable ? "1" : "0";
            node.Attributes.Append(portEnable);

            XmlAttribute portSlot = doc.CreateAttribute("slot");
            // OrderNumber is written via Value<string>, so an integer 3 becomes slot="3", which
            // the reader parses back to 3.
            portSlot.Value = portJToken.Value<string>("OrderNumber");
            node.Attributes.Append(portSlot);

            // A missing or empty Count is written as "0" rather than an empty attribute, so the
            // reader's int.Parse sees a valid number.
            var countStr = portJToken.Value<string>("Count");
            if (countStr == null || countStr.Length < 1)
            {
                countStr = "0";
            }
            XmlAttribute portCount = doc.CreateAttribute("count");
            portCount.Value = countStr;
            node.Attributes.Append(portCount);

            // The ARG child is always created and appended, even when none of its source keys
            // exist in the token.
            var argNode = doc.CreateElement("ARG");

            XmlAttribute speed = doc.CreateAttribute("speed");
            speed.Value = portJToken.Value<string>("BaudRate");
            argNode.Attributes.Append(speed);

            XmlAttribute databits = doc.CreateAttribute("databits");
            databits.Value = portJToken.Value<string>("DataBit");
            argNode.Attributes.Append(databits);

            XmlAttribute parity = doc.CreateAttribute("parity");
            parity.Value = portJToken.Value<string>("CheckBit");
            argNode.Attributes.Append(parity);

            XmlAttribute stopbits = doc.CreateAttribute("stopbits");
            stopbits.Value = portJToken.Value<string>("StopBit");
            argNode.Attributes.Append(stopbits);

            XmlAttribute timeout = doc.CreateAttribute("timeout");
            timeout.Value = portJToken.Value<string>("Timeout");
            argNode.Attributes.Append(timeout);

            XmlAttribute interval = doc.CreateAttribute("interval");
            interval.Value = portJToken.Value<string>("Interval");
            argNode.Attributes.Append(interval);

            // Path is stored under the XML attribute "port", the same attribute the reader maps
            // back to Path.
            XmlAttribute path = doc.CreateAttribute("port");
            path.Value = portJToken.Value<string>("Path");
            argNode.Attributes.Append(path);


            node.AppendChild(argNode);

            // DeviceList entries are converted with this COM element as their parent, and the
            // returned SLAVE nodes are appended under it.
            var deviceList = portJToken["DeviceList"] as JArray;

            if (deviceList != null && deviceList.Count > 0)
            {
                var devList = DeviceXmlWriter.ToNode(doc, node, deviceList);
                if (devList != null && devList.Count > 0)
                {
                    foreach (var item in devList)
                    {
                        node.AppendChild(item);
                    }
                }
            }


            return node;
        }
    }

}
