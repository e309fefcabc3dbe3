/*
 * Turns the serial port elements of a slave-station CI710 XML description into JSON view objects.
 * Port identity (type, mode, enable, slot) is read from attributes on the element itself, while
 * the path and line settings are read from its ARG child. The list overload maps each element in
 * document order and returns null when nothing is produced.
 */
using System;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter.Slave.CI710.Impl {
    /// <summary>
    /// The AppService attribute gives this reader its own name alongside the other ICOMXmlReader
    /// implementations.
    /// </summary>
    [AppService(Names = new String[] { "RemoteSlaveCI710COMXmlReader" }, Types = new Type[] { typeof(ICOMXmlReader) })]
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
                // Enable is true only when the attribute text is exactly "1".
                comJToken["Enable"] = isEnabled == "1" ? true : false;
            }
            var slotXmlAttribute = comNode.Attributes["slot"];
            if (slotXmlAttribute != null) {
                string slot = slotXmlAttribute.Value;
                if (slot != null && slot.Length > 0) {
                    // Empty slot text leaves OrderNumber out. Non-numeric text makes int.Parse
                    // throw, which ends the whole list.
                    comJToken["OrderNumber"] = int.Parse(slot);
                }
            }

            // SelectSingleNode takes only the first ARG child. Without one, Path and all serial
            // settings are absent from the object.
            var argXmlNode = comNode.SelectSingleNode("ARG");
            if (argXmlNode != null) {
                var pathXmlAttribute = argXmlNode.Attributes["port"];
                if (pathXmlAttribute != null) {
                    comJToken["Path"] = pathXmlAttribute.Value;
                }

                var speedXmlAttribute = argXmlNode.Attributes["speed"];
                if (speedXmlAttribute != null) {
                    // Speed, data bits, parity and stop bits are kept as the attribute strings;
                    // for example, "9600" stays text.
                    comJToken["BaudRate"] = speedXmlAttribute.Value;
                }

                var databitsXmlAttribute = argXmlNode.Attributes["databits"];
                if (databitsXmlAttribute != null) {
                    comJToken["DataBit"] = databitsXmlAttribute.Value;
                }

                var parityXmlAttribute = argXmlNode.Attributes["parity"];
                if (parityXmlAttribute != null) {
                    comJToken["CheckBit"] = parityXmlAttribute.Value;
                }

                var stopbitsXmlAttribute = argXmlNode.Attributes["stopbits"];
                if (stopbitsXmlAttribute != null) {
                    comJToken["StopBit"] = stopbitsXmlAttribute.Value;
                }

                var timeoutXmlAttribute = argXmlNode.Attributes["timeout"];
                if (timeoutXmlAttribute != null) {
                    String timeout = timeoutXmlAttribute.Value;
                    if (timeout != null && timeout.Length > 0) {
                        // Only Timeout becomes a number. An empty value is skipped, and
                        // non-numeric text throws from Convert.ToInt32.
                        comJToken["Timeout"] = Convert.ToInt32(timeout);
                    }
                }

                // This reads the same ARG port attribute a second time, so Path keeps the value
                // already set.
                var pathXmlAttribute2 = argXmlNode.Attributes["port"];
                if (pathXmlAttribute2 != null) {
                    comJToken["Path"] = pathXmlAttribute2.Value;
                }
            }
            return comJToken;
        }
    }
}
