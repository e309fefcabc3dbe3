/*
 * Turns the network port elements of a slave-station CI710 XML description into JSON view objects.
 * It maps name, port, addr, enable and slot to Name, Path, IPAddress, Enable and OrderNumber. The
 * list overload converts each element in document order and returns null for an empty list.
 */
using System;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter.Slave.CI710.Impl {
    [AppService(Names = new String[] { "RemoteSlaveCI710ETHXmlReader" }, Types = new Type[] { typeof(IETHXmlReader) })]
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

            var nameXmlAttribute = ethNode.Attributes["name"];
            if (nameXmlAttribute != null) {
                ethJToken["Name"] = nameXmlAttribute.Value;
            }

            var portXmlAttribute = ethNode.Attributes["port"];
            if (portXmlAttribute != null) {
                ethJToken["Path"] = portXmlAttribute.Value;
            }

            // This layout names the address attribute addr, while the single-station CI710 reader
            // reads ipaddr and takes Name from mode.
            var addrXmlAttribute = ethNode.Attributes["addr"];
            if (addrXmlAttribute != null) {
                ethJToken["IPAddress"] = addrXmlAttribute.Value;
            }

            var enableXmlAttribute = ethNode.Attributes["enable"];
            if (enableXmlAttribute != null) {
                String isEnabled = enableXmlAttribute.Value;
                // Enable is true only for the exact text "1".
                ethJToken["Enable"] = isEnabled == "1" ? true : false;
            }
            var slotXmlAttribute = ethNode.Attributes["slot"];
            if (slotXmlAttribute != null) {
                string slot = slotXmlAttribute.Value;
                if (slot != null && slot.Length > 0) {
                    // Empty slot text is skipped. Non-numeric text makes int.Parse throw and stops
                    // the whole list.
                    ethJToken["OrderNumber"] = int.Parse(slot);
                }
            }
            return ethJToken;
        }
    }
}
