/*
 * Converts Ethernet port XML elements into JSON objects for a view. The list overload runs the
 * single-node overload on each element. It then replaces each object's "Path" with a zero-based
 * running index and returns null rather than an empty array. The single-node overload copies the
 * known attributes to named JSON keys and skips any that are absent. When there is no name
 * attribute, it builds a display name from the slot and mode.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Xml;

namespace ValriNia.P700.XML.Impl
{
    [AppServiceAttribute(Names = new string[] { "CM720ETHPortXmlReader" }, Types = new Type[] { typeof(ICM720ETHPortXmlReader) })]
    public class CM720ETHPortXmlReaderImpl : ICM720ETHPortXmlReader
    {
        public JArray ToView(XmlNodeList ethNodeList)
        {
            JArray jArray = new JArray();
            // Running index for the loop; it only advances when a token is kept, so the first
            // three kept nodes get "0", "1" and "2".
            int path = 0;
            foreach (XmlNode node in ethNodeList)
            {
                JToken token = this.ToView(node);
                if (token != null)
                {
                    // This overwrites any "Path" the single-node overload took from the port
                    // attribute, so list results carry their position, not the XML port value.
                    token["Path"] = path.ToString();
                    path++;
                    jArray.Add(token);
                }
            }
            // An empty node list yields null instead of an empty array, so callers must be ready
            // for null.
            if (jArray.Count > 0)
            {
                return jArray;
            }
            return null;
        }
        public JToken ToView(XmlNode ethNode)
        {
            JToken token = new JObject();
            // Declared outside the mode check so the fallback name at the end can use it; it stays
            // null when the element has no mode attribute.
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
                // Empty slot text leaves slot at 0 and writes no OrderNumber key; non-numeric text
                // makes int.Parse throw a FormatException.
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
            // An explicit name attribute always wins over the generated name.
            if (attr_name != null)
            {
                token["Name"] = attr_name.Value;
            }
            else
            {

                // Example: slot "2" and mode "M" give "ETH2(M)". With neither attribute, slot
                // stays 0 and the null mode concatenates as nothing, giving "ETH0()".
                token["Name"] = ("ETH" + slot.ToString()) + "(" + portTypeName + ")";
            }
            return token;
        }
    }
}
