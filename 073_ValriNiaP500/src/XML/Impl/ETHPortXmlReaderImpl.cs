/*
 * Converts network port elements of device XML into JSON view objects: slot→OrderNumber,
 * ipaddr→IPAddress, netmask→SubnetMask, gateway→Gateway, macaddr→MACAddress and name→Name. The
 * list overload runs the single-node overload on every node and gathers the results. Values are
 * copied as text without validation, and a missing attribute leaves its key out, except for Name.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.XML.Impl
{
    /// <summary>
    /// 网络端口XML读取器
    /// </summary>
    [AppService(Names = new string[] { "ETHPortXmlReader" }, Types = new Type[] { typeof(IETHPortXmlReader) })]
    public class ETHPortXmlReaderImpl : IETHPortXmlReader
    {
        #region ConvertConfigToViewMapping
        // An empty node list gives null, not an empty JArray.
        public JArray ToView(XmlNodeList ethNodeList)
        {
            JArray ethJArray = new JArray();
            foreach (XmlNode ethNode in ethNodeList)
            {
                JToken ethJToken = ToView(ethNode);
                if (null != ethJToken)
                {
                    ethJArray.Add(ethJToken);
                }
            }
            if (ethJArray.Count > 0)
            {
                return ethJArray;
            }
            else
            {
                return null;
            }
        }

        public JToken ToView(XmlNode ethNode)
        {
            JToken ethJToken = new JObject();
            
            // The slot must be parsed before the name step, because the fallback name uses it.
            int slot = 0;
            XmlAttribute xmlAttrSlot = ethNode.Attributes["slot"];
            if (null != xmlAttrSlot)
            {
                string val = xmlAttrSlot.Value;
                // A slot that is present but empty leaves slot at 0 and no OrderNumber;
                // non-numeric text throws FormatException from Int32.Parse.
                if (null != val && (0 < val.Length))
                {
                    slot = Int32.Parse(val);
                    ethJToken["OrderNumber"] = slot;
                }
            }
            XmlAttribute xmlAttrIPAddress = ethNode.Attributes["ipaddr"];
            if (null != xmlAttrIPAddress)
            {
                string val = xmlAttrIPAddress.Value;
                // The address text is stored as given and is not parsed here as an IP address.
                ethJToken["IPAddress"] = val;
            }
            XmlAttribute xmlAttrSubnetMask = ethNode.Attributes["netmask"];
            if (null != xmlAttrSubnetMask)
            {
                string val = xmlAttrSubnetMask.Value;
                ethJToken["SubnetMask"] = val;
            }
            XmlAttribute xmlAttrGateway = ethNode.Attributes["gateway"];
            if (null != xmlAttrGateway)
            {
                string val = xmlAttrGateway.Value;
                ethJToken["Gateway"] = val;
            }
            XmlAttribute xmlAttrMACAddress = ethNode.Attributes["macaddr"];
            if (null != xmlAttrMACAddress)
            {
                string val = xmlAttrMACAddress.Value;
                ethJToken["MACAddress"] = val;
            }
            // 赋值Name
            XmlAttribute xmlAttrName = ethNode.Attributes["name"];
            // Without a name attribute the name falls back to "ETH" plus the slot: slot "1" gives
            // "ETH1", and a missing slot gives "ETH0".
            if (null != xmlAttrName)
            {
                ethJToken["Name"] = xmlAttrName.Value;
            }
            else
            {
                ethJToken["Name"] = ("ETH" + slot.ToString());
            }
            return ethJToken;
        }
        #endregion
    }
}
