/*
 * Turns Ethernet-port XML elements into JSON objects shaped for ETHPortAdapterImpl. The list
 * overload converts each node through the single-node overload and returns the collected objects,
 * or null when there are none. The single-node overload copies only the attributes that are
 * present.
 */
using System;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter.CPU.Impl
{
    [AppService(Names = new string[] { "RemoteETHPortXmlReader" }, Types = new Type[] { typeof(IETHPortXmlReader) })]
    public class ETHPortXmlReaderImpl:IETHPortXmlReader
    {
        /// <summary>
        /// 将XmlNodeList转换为JArray
        /// </summary>
        /// <param name="ethNodeList"></param>
        /// <returns></returns>
        public JArray ToView(XmlNodeList ethNodeList)
        {
            JArray ethJArray = new JArray();
            foreach (XmlNode ethNode in ethNodeList)
            {
                JToken ethJToken = this.ToView(ethNode);
                if(null != ethJToken)
                {
                    ethJArray.Add(ethJToken);
                }
            }
            if(ethJArray.Count > 0)
            {
                return ethJArray;
            } else
            {
                return null;
            }
        }

        /// <summary>
        /// 将XmlNode转换为JToken
        /// </summary>
        /// <param name="ethNode"></param>
        /// <returns></returns>
        public JToken ToView(XmlNode ethNode)
        {
            JToken ethJToken = new JObject();
            XmlAttribute modeAttribute = ethNode.Attributes["mode"];
            if (modeAttribute != null)
            {
                // Here mode maps to Name, whereas the serial-port reader maps the same attribute
                // to PortTypeName.
                ethJToken["Name"] = modeAttribute.Value;
            }
            XmlAttribute portAttribute = ethNode.Attributes["port"];
            if (portAttribute != null)
            {
                ethJToken["Path"] = portAttribute.Value;
            }
            XmlAttribute ipaddrAttribute = ethNode.Attributes["ipaddr"];
            if (ipaddrAttribute != null)
            {
                // The IP address is copied as raw text, with no format check.
                ethJToken["IPAddress"] = ipaddrAttribute.Value;
            }
            XmlAttribute enableAttribute = ethNode.Attributes["enable"];
            if (enableAttribute != null)
            {
                var enableValue = enableAttribute.Value;
                // Only "1" gives true and any other present value gives false. A missing attribute
                // leaves Enable unset.
                ethJToken["Enable"] = (enableValue == "1");
            }
            XmlAttribute slotAttribute = ethNode.Attributes["slot"];
            if (slotAttribute != null)
            {
                var slotValue = slotAttribute.Value;
                if (slotValue != null && slotValue.Length > 0)
                {
                    // Non-numeric slot text makes int.Parse throw out of both overloads. Empty
                    // text leaves OrderNumber unset.
                    ethJToken["OrderNumber"] = int.Parse(slotValue);
                }
            }
            return ethJToken;
        }
    }
}
