/*
 * Converts Ethernet-port XML elements into JSON objects for a CM710 device view. The list overload
 * passes the elements through the single-node overload and numbers the results. Each object gets
 * the port's mode, slot, addressing attributes and a name. When the element has no name, a default
 * is built from the slot and mode.
 */
using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;

namespace ValriNia.P700.XML.Impl
{
    [AppService(Names = new string[] { "CM710ETHPortXmlReader" }, 
        Types = new Type[] { typeof(ICM710ETHPortXmlReader) })]
    public class CM710ETHPortXmlReaderImpl : ICM710ETHPortXmlReader
    {
        public JArray ToView(XmlNodeList ethNodeList)
        {
            JArray ethList = new JArray();

            int index = 0;
            foreach (XmlNode ethNode in ethNodeList)
            {
                JToken ethObj = ToView(ethNode);
                if (ethObj != null)
                {
                    // Path is overwritten with the running index of collected objects, starting at
                    // 0, so the value read from the port attribute is replaced. Three elements get
                    // "0", "1" and "2".
                    ethObj["Path"] = index.ToString();
                    index++;
                    ethList.Add(ethObj);
                }
            }

            // An empty input gives null, not an empty array.
            if (ethList.Count > 0)
            {
                return ethList;
            }

            return null;
        }

        public JToken ToView(XmlNode ethNode)
        {
            JToken ethObj = new JObject();

            string portType = null;

            XmlAttribute mode = ethNode.Attributes["mode"];
            if (mode != null)
            {
                portType = mode.Value;
                ethObj["PortTypeName"] = portType;
            }

            XmlAttribute port = ethNode.Attributes["port"];
            if (port != null)
            {
                ethObj["Path"] = port.Value;
            }

            // A missing or empty slot leaves 0, and a non-numeric slot throws FormatException from
            // int.Parse.
            int orderNum = 0;
            XmlAttribute orderNumber = ethNode.Attributes["slot"];
            if (orderNumber != null)
            {
                string value = orderNumber.Value;
                if (value != null && value.Length > 0)
                {
                    orderNum = int.Parse(value);
                    ethObj["OrderNumber"] = orderNum;
                }
            }

            // Address values are copied as raw strings with no format check, and each one is
            // omitted when its attribute is missing.
            XmlAttribute ipaddr = ethNode.Attributes["ipaddr"];
            if (ipaddr != null)
            {
                string value = ipaddr.Value;
                ethObj["IPAddress"] = value;
            }

            XmlAttribute netmask = ethNode.Attributes["netmask"];
            if (netmask != null)
            {
                string value = netmask.Value;
                ethObj["SubnetMask"] = value;
            }

            XmlAttribute gateway = ethNode.Attributes["gateway"];
            if (gateway != null)
            {
                string value = gateway.Value;
                ethObj["Gateway"] = value;
            }

            XmlAttribute macaddr = ethNode.Attributes["macaddr"];
            if (macaddr != null)
            {
                string value = macaddr.Value;
                ethObj["MACAddress"] = value;
            }

            XmlAttribute name = ethNode.Attributes["name"];
            if (name != null)
            {
                ethObj["Name"] = name.Value;
            }
            else
            {
                // Example: slot "1" and mode "A" give "ETH1(A)". A missing mode gives "ETH1()".
                ethObj["Name"] = "ETH" + orderNum.ToString() + "(" + portType + ")";
            }

            return ethObj;
        }
    }
}
