/*
 * Turns the serial port elements of a single-station CM710 XML description into JSON view objects.
 * Unlike the CI710 reader, PortType comes from a type attribute, the port attribute sets only
 * Path, and an interval attribute is read as well. The list overload maps every element in
 * document order and returns null when the list is empty.
 */
using System;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter.Single.CM710.Impl {
    /// <summary>
    /// P780 CPU远程单机下CM710的COM口XML读取器
    /// </summary>
    [AppService(Names = new String[] { "RemoteSingleCM710COMXmlReader" }, Types = new Type[] { typeof(ICOMXmlReader) })]
    public class COMXmlReaderImpl : ICOMXmlReader {
        public JArray ToView(XmlNodeList comNodeList) {
            var comJArray = new JArray();

            foreach (XmlNode comNode in comNodeList) {
                var comJToken = ToView(comNode);
                if (comJToken != null) {
                    comJArray.Add(comJToken);
                }
            }

            if (comJArray.Count > 0) {
                return comJArray;
            }
            return null;
        }

        public JToken ToView(XmlNode comNode) {
            var comJToken = new JObject();

            // Each attribute is optional; a missing one leaves its key out of the object rather
            // than writing null.
            var typeXmlAttribute = comNode.Attributes["type"];
            if (typeXmlAttribute != null) {
                comJToken["PortType"] = typeXmlAttribute.Value;
            }
            var modeXmlAttribute = comNode.Attributes["mode"];
            if (modeXmlAttribute != null) {
                comJToken["PortTypeName"] = modeXmlAttribute.Value;
            }
            var enableXmlAttribute = comNode.Attributes["enable"];
            if (enableXmlAttribute != null) {
                String isEnabled = enableXmlAttribute.Value;
                // Any enable value other than exactly "1" is stored as false.
                comJToken["Enable"] = isEnabled == "1" ? true : false;
            }
            var slotXmlAttribute = comNode.Attributes["slot"];
            if (slotXmlAttribute != null) {
                string slot = slotXmlAttribute.Value;
                if (slot != null && slot.Length > 0) {
                    // Non-numeric slot text makes int.Parse throw FormatException. The exception
                    // leaves both overloads and stops the whole list.
                    comJToken["OrderNumber"] = int.Parse(slot);
                }
            }
            var portXmlAttribute = comNode.Attributes["port"];
            if (portXmlAttribute != null) {
                comJToken["Path"] = portXmlAttribute.Value;
            }
            var speedXmlAttribute = comNode.Attributes["speed"];
            if (speedXmlAttribute != null) {
                // BaudRate, DataBit, CheckBit and StopBit are stored as the raw attribute strings.
                // For example, speed="9600" gives the text "9600", not the number 9600.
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
                    // Timeout is the only serial setting converted to a number. Empty text is
                    // skipped and non-numeric text throws.
                    comJToken["Timeout"] = Convert.ToInt32(timeout);
                }
            }
            var intervalXmlAttribute = comNode.Attributes["interval"];
            if (intervalXmlAttribute != null) {
                // Interval stays a string, unlike Timeout.
                comJToken["Interval"] = intervalXmlAttribute.Value;
            }
            // This reads the same port attribute again, so Path ends with the same value as set
            // above.
            var pathXmlAttribute = comNode.Attributes["port"];
            if (pathXmlAttribute != null) {
                comJToken["Path"] = pathXmlAttribute.Value;
            }
            return comJToken;
        }
    }
}
