/*
 * Turns the network port elements of a single-station CI710 XML description into JSON view
 * objects, one per element. The list overload calls the node overload in document order and
 * returns null when nothing was produced.
 */
using System;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter.Single.CI710.Impl {
    /// <summary>
    /// P780 CPU远程单机下CI710的网卡XML读取器
    /// </summary>
    [AppService(Names = new String[] { "RemoteSingleCI710ETHXmlReader" }, Types = new Type[] { typeof(IETHXmlReader) })]
    public class ETHXmlReaderImpl : IETHXmlReader {
        public JArray ToView(XmlNodeList ethNodeList) {
            var ethJArray = new JArray();

            foreach (XmlNode ethNode in ethNodeList) {
                var ethJToken = ToView(ethNode);
                if (ethJToken != null) {
                    ethJArray.Add(ethJToken);
                }
            }

            if (ethJArray.Count > 0) {
                return ethJArray;
            }
            return null;
        }

        public JToken ToView(XmlNode ethNode) {
            var ethJToken = new JObject();

            // In this layout the mode attribute, not a name attribute, supplies Name, and ipaddr
            // supplies IPAddress.
            var modeXmlAttribute = ethNode.Attributes["mode"];
            if (modeXmlAttribute != null) {
                ethJToken["Name"] = modeXmlAttribute.Value;
            }

            var portXmlAttribute = ethNode.Attributes["port"];
            if (portXmlAttribute != null) {
                ethJToken["Path"] = portXmlAttribute.Value;
            }

            var ipaddrXmlAttribute = ethNode.Attributes["ipaddr"];
            if (ipaddrXmlAttribute != null) {
                ethJToken["IPAddress"] = ipaddrXmlAttribute.Value;
            }

            var enableXmlAttribute = ethNode.Attributes["enable"];
            if (enableXmlAttribute != null) {
                String isEnabled = enableXmlAttribute.Value;
                // Enable is true only for the exact text "1"; any other value, including "true",
                // is false.
                ethJToken["Enable"] = isEnabled == "1" ? true : false;
            }
            var slotXmlAttribute = ethNode.Attributes["slot"];
            if (slotXmlAttribute != null) {
                string slot = slotXmlAttribute.Value;
                // An empty slot leaves OrderNumber out. Non-numeric slot text makes int.Parse
                // throw and aborts the whole list.
                if (slot != null && slot.Length > 0) {
                    ethJToken["OrderNumber"] = int.Parse(slot);
                }
            }
            // An element with none of the read attributes still yields an empty object, so the
            // list gets one entry per element.
            return ethJToken;
        }
    }
}
