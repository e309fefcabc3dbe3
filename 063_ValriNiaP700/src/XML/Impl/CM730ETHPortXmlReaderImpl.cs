/*
 * Reads Ethernet port XML elements into JSON objects for a view. The list overload runs the
 * single-node overload on every element, then numbers the results by position in "Path" and
 * returns null for an empty list. The single-node overload maps mode, port, slot, ipaddr, netmask,
 * gateway and macaddr to JSON keys, skipping absent attributes. It then names the port either from
 * its name attribute or from slot and mode.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Xml;

namespace ValriNia.P700.XML.Impl
{
    [AppServiceAttribute(Names = new string[] { "CM730ETHPortXmlReader" }, Types = new Type[] { typeof(ICM730ETHPortXmlReader) })]
    public class CM730ETHPortXmlReaderImpl : ICM730ETHPortXmlReader
    {
        public JArray ToView(XmlNodeList ethNodeList)
        {
            JArray jArray = new JArray();
            // Counter for kept tokens; because the single-node overload never returns null, every
            // node gets the next value, starting at "0".
            int path = 0;
            foreach (XmlNode node in ethNodeList)
            {
                JToken token = this.ToView(node);
                if (token != null)
                {
                    // Position replaces whatever "Path" came from the port attribute, so the list
                    // result carries position only.
                    token["Path"] = path.ToString();
                    path++;
                    jArray.Add(token);
                }
            }
            // No nodes means a null result, which the device reader stores as ETHList.
            if (jArray.Count > 0)
            {
                return jArray;
            }
            return null;
        }
        public JToken ToView(XmlNode ethNode)
        {
            JToken token = new JObject();
            // Stays null when there is no mode attribute, and is reused by the fallback name
            // below.
            string portTypeName = null;
            //字段：mode
            XmlAttribute modeAttribute = ethNode.Attributes["mode"];
            if (modeAttribute != null)
            {
                portTypeName = modeAttribute.Value;
                token["PortTypeName"] = portTypeName;
            }
            //字段：port
            XmlAttribute portAttribute = ethNode.Attributes["port"];
            if (portAttribute != null)
            {
                string port = portAttribute.Value;
                token["Path"] = port;
            }
            //字段：OrderNumber:槽位号
            int slot = 0;
            XmlAttribute slotAttribute = ethNode.Attributes["slot"];
            if (slotAttribute != null)
            {
                string strSlot = slotAttribute.Value;
                // Empty slot text keeps slot at 0 and omits OrderNumber; non-numeric text makes
                // int.Parse throw a FormatException.
                if (strSlot != null && strSlot.Length > 0)
                {
                    slot = int.Parse(strSlot);
                    token["OrderNumber"] = slot;
                }
            }
            //字段：IPAddress
            XmlAttribute ipAttribute = ethNode.Attributes["ipaddr"];
            if (ipAttribute != null)
            {
                string ipaddr = ipAttribute.Value;
                token["IPAddress"] = ipaddr;
            }
            //字段：SubnetMask
            XmlAttribute netmaskAttribute = ethNode.Attributes["netmask"];
            if (netmaskAttribute != null)
            {
                string netmask = netmaskAttribute.Value;
                token["SubnetMask"] = netmask;
            }
            //字段：Gateway
            XmlAttribute gatewayAttribute = ethNode.Attributes["gateway"];
            if (gatewayAttribute != null)
            {
                string gateway = gatewayAttribute.Value;
                token["Gateway"] = gateway;
            }
            //字段：MACAddress
            XmlAttribute macAttribute = ethNode.Attributes["macaddr"];
            if (macAttribute != null)
            {
                string macaddr = macAttribute.Value;
                token["MACAddress"] = macaddr;
            }
            XmlAttribute attr_name = ethNode.Attributes["name"];
            // An explicit name attribute takes priority over the generated name.
            if (attr_name != null)
            {
                token["Name"] = attr_name.Value;
            }
            else
            {
                // Example: slot "3" and mode "M" give "ETH3(M)"; without slot or mode this becomes
                // "ETH0()".
                token["Name"] = ("ETH" + slot.ToString()) + "(" + portTypeName + ")";
            }
            return token;
        }
    }
}
