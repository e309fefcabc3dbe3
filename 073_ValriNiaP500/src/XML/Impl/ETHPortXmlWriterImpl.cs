/*
 * Turns network port view objects into "NET" XML elements, writing the name, slot, ipaddr,
 * netmask, gateway and macaddr attributes on every element. The array overload keeps at most two
 * elements, the ones made from the first two array entries. Elements are created by doc and
 * returned without being attached to any parent.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;


namespace ValriNia.P500.XML.Impl
{
    [AppService(Names = new string[] { "ETHPortXmlWriter" }, Types = new Type[] { typeof(IETHPortXmlWriter) })]
    public class ETHPortXmlWriterImpl:IETHPortXmlWriter
    {
        #region ConvertConfigToViewMapping
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param)
        {
            List<XmlNode> ETHs = new List<XmlNode>();
            // index counts every entry, whether or not it converts, so the cap applies to array
            // positions 0 and 1: with three entries, the third is still converted but then
            // dropped.
            int index = 0;
            foreach (JToken ethToken in param)
            {
                XmlNode ethNode = ToNode(doc, parentNode, ethToken);
                if (null != ethNode)
                {
                    if (index < 2)
                    {
                        ETHs.Add(ethNode);
                    }
                }
                index++;
            }
            
            // Returns null rather than an empty list when the input array is empty.
            if (ETHs.Count > 0)
            {
                return ETHs;
            }
            else
            {
                return null;
            }
        }

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param)
        {
            XmlNode ETH = doc.CreateElement("NET");

            // Name is written from the view, so a fallback name the reader generated, such as
            // "ETH1", is stored as an explicit attribute.
            XmlAttribute attrModeName = doc.CreateAttribute("name");
            attrModeName.Value = param.Value<string>("Name");
            ETH.Attributes.Append(attrModeName);

            XmlAttribute attrSlot = doc.CreateAttribute("slot");
            // An integer OrderNumber such as 1 becomes "1", which the reader parses back into the
            // slot.
            attrSlot.Value = param.Value<string>("OrderNumber");
            ETH.Attributes.Append(attrSlot);

            XmlAttribute attrIPAddress = doc.CreateAttribute("ipaddr");
            attrIPAddress.Value = param.Value<string>("IPAddress");
            ETH.Attributes.Append(attrIPAddress);

            XmlAttribute attrSubnetMask = doc.CreateAttribute("netmask");
            attrSubnetMask.Value = param.Value<string>("SubnetMask");
            ETH.Attributes.Append(attrSubnetMask);

            XmlAttribute attrGateway = doc.CreateAttribute("gateway");
            attrGateway.Value = param.Value<string>("Gateway");
            ETH.Attributes.Append(attrGateway);

            XmlAttribute attrMACAddress = doc.CreateAttribute("macaddr");
            attrMACAddress.Value = param.Value<string>("MACAddress");
            ETH.Attributes.Append(attrMACAddress);

            return ETH;
        }
        #endregion
    }
}
