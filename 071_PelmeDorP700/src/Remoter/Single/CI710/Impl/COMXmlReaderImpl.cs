/*
 * Turns the serial port elements of a single-station CI710 XML description into JSON objects for
 * the view. The list overload calls the single-node overload for each element in document order.
 * Each attribute present on an element is copied under a view key, and an absent attribute leaves
 * that key out.
 */
using System;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter.Single.CI710.Impl {

    /// <summary>
    /// P780 CPU远程单机下CI710的COM口XML读取器
    /// </summary>
    [AppService(Names = new String[] { "RemoteSingleCI710COMXmlReader" }, Types = new Type[] { typeof(ICOMXmlReader) })]
    public class COMXmlReaderImpl : ICOMXmlReader{
        public JArray ToView(XmlNodeList comNodeList) {
            var comJArray = new JArray();

            // Each item is read through Attributes, which is null for non-element nodes, so the
            // list is expected to hold only elements.
            foreach (XmlNode comNode in comNodeList) {
                var comJToken = ToView(comNode);
                if (comJToken != null) {
                    comJArray.Add(comJToken);
                }
            }

            // A list that yields no objects, such as an empty node list, returns null instead of
            // an empty array.
            if (comJArray.Count > 0) {
                return comJArray;
            }
            return null;
        }

        public JToken ToView(XmlNode comNode) {
            var comJToken = new JObject();

            // The port attribute fills both PortType and Path; no other attribute sets either key
            // in this layout.
            var typeXmlAttribute = comNode.Attributes["port"];
            if (typeXmlAttribute != null) {
                comJToken["PortType"] = typeXmlAttribute.Value;
                comJToken["Path"] = typeXmlAttribute.Value;
            }

            var modeXmlAttribute = comNode.Attributes["mode"];
            if (modeXmlAttribute != null) {
                comJToken["PortTypeName"] = modeXmlAttribute.Value;
            }

            var enableXmlAttribute = comNode.Attributes["enable"];
            if (enableXmlAttribute != null) {
                String isEnabled = enableXmlAttribute.Value;
                // Only the exact text "1" gives true; "0", "true" or any other value gives false.
                comJToken["Enable"] = isEnabled == "1" ? true : false;
            }
            var slotXmlAttribute = comNode.Attributes["slot"];
            if (slotXmlAttribute != null) {
                string slot = slotXmlAttribute.Value;
                if(slot!=null && slot.Length > 0) {
                    // int.Parse throws FormatException for non-numeric text such as "A1", and the
                    // exception leaves both overloads, so one bad slot stops the whole list.
                    comJToken["OrderNumber"] = int.Parse(slot);
                }
            }
            

            var speedXmlAttribute = comNode.Attributes["speed"];
            if (speedXmlAttribute != null) {
                comJToken["BaudRate"] = speedXmlAttribute.Value;
            }

            var databitsXmlAttribute = comNode.Attributes["databits"];
            if (databitsXmlAttribute != null) {
                comJToken["DataBit"] = databitsXmlAttribute.Value;
            }

            var parityXmlAttribute = comNode.Attributes["parity"];
            if (parityXmlAttribute != null) {
                comJToken["CheckBit"] = parityXmlAttribute.Value;
            }

            var stopbitsXmlAttribute = comNode.Attributes["stopbits"];
            if (stopbitsXmlAttribute != null) {
                comJToken["StopBit"] = stopbitsXmlAttribute.Value;
            }

            var timeoutXmlAttribute = comNode.Attributes["timeout"];
            if (timeoutXmlAttribute != null) {
                String timeout = timeoutXmlAttribute.Value;
                if (timeout != null && timeout.Length > 0) {
                    // An empty timeout is skipped, and non-numeric text throws from
                    // Convert.ToInt32. Timeout is stored as a number, while the other serial
                    // settings stay strings.
                    comJToken["Timeout"] = Convert.ToInt32(timeout);
                }
            }
            return comJToken;
        }
    }
}
