/*
 * Reads ModBus COM port elements into JSON. For each port, its own attributes, the settings on its
 * first ARG child, and its SLAVE children are collected into one object. The SLAVE children are
 * converted by the injected PLC device reader. The list overload calls the single-node overload
 * for each element and returns null instead of an empty array when nothing was collected.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P700.XML.Impl
{
    [AppService(
        Names = new string[] { "ModBusCOMPortXmlReader" },
        Types = new System.Type[] { typeof(IModBusCOMPortXmlReader) })]
    public class ModBusCOMPortXmlReaderImpl : IModBusCOMPortXmlReader
    {
        [AppResource("ModBusPLCDeviceXmlReader")]
        public IModBusPLCDeviceXmlReader DeviceXmlReader;
        // The single-node ToView always returns a new object unless it throws, so every port
        // element yields one entry. Only an empty node list produces the null result.
        public JArray ToView(XmlNodeList portNodeList)
        {
            JArray jArray = new JArray();

            foreach (XmlNode node in portNodeList)
            {
                var pJToken = ToView(node);
                if (pJToken != null)
                {
                    jArray.Add(pJToken);
                }
            }

            if (jArray.Count > 0)
            {
                return jArray;
            }

            return null;
        }

        public JToken ToView(XmlNode portNode)
        {
            JToken jToken = new JObject();

            // "type" is stored as PortType and "mode" as PortTypeName, matching the keys the COM
            // port writer reads back.
            XmlAttribute portTypeAttr = portNode.Attributes["type"];
            if (portTypeAttr != null)
            {
                jToken["PortType"] = portTypeAttr.Value;
            }

            XmlAttribute portModeAttr = portNode.Attributes["mode"];
            if (portModeAttr != null)
            {
                jToken["PortTypeName"] = portModeAttr.Value;
            }


            XmlAttribute portEnableAttr = portNode.Attributes["enable"];
            if (portEnableAttr != null)
            {
                string enable = portEnableAttr.Value;
                // Only the exact string "1" becomes true; "0", "true" or an empty value all become
                // false.
                jToken["Enable"] = enable == "1";
            }

            XmlAttribute portSlotAttr = portNode.Attributes["slot"];
            if (portSlotAttr != null)
            {
                string slotVal = portSlotAttr.Value;
                if (slotVal != null && slotVal.Length > 0)
                {
                    // The slot becomes the integer OrderNumber. An empty value is skipped, while a
                    // non-numeric value makes int.Parse throw.
                    jToken["OrderNumber"] = int.Parse(slotVal);
                }
            }

            XmlAttribute portCountAttr = portNode.Attributes["count"];
            if (portCountAttr != null)
            {
                string countVal = portCountAttr.Value;
                if (countVal != null && countVal.Length > 0)
                {
                    jToken["Count"] = int.Parse(countVal);
                }
            }

            var argNode = portNode.SelectSingleNode("ARG");
            if (argNode != null)
            {
                // The "port" attribute on ARG supplies Path; it is read a second time further down
                // and yields the same value.
                var speedAttr = argNode.Attributes["port"];
                if (speedAttr != null)
                {
                    jToken["Path"] = speedAttr.Value;
                }

                // The serial settings are kept as strings: speed becomes BaudRate, databits
                // DataBit, parity CheckBit and stopbits StopBit.
                var baudAttr = argNode.Attributes["speed"];
                if (baudAttr != null)
                {
                    jToken["BaudRate"] = baudAttr.Value;
                }

                var dataBitsAttr = argNode.Attributes["databits"];
                if (dataBitsAttr != null)
                {
                    jToken["DataBit"] = dataBitsAttr.Value;
                }

                var parityAttr = argNode.Attributes["parity"];
                if (parityAttr != null)
                {
                    jToken["CheckBit"] = parityAttr.Value;
                }

                var stopBitsAttr = argNode.Attributes["stopbits"];
                if (stopBitsAttr != null)
                {
                    jToken["StopBit"] = stopBitsAttr.Value;
                }

                var timeoutAttr = argNode.Attributes["timeout"];
                if (timeoutAttr != null)
                {
                    jToken["Timeout"] = timeoutAttr.Value;
                }

                var intervalAttr = argNode.Attributes["interval"];
                if (intervalAttr != null)
                {
                    jToken["Interval"] = intervalAttr.Value;
                }

                var pathAttr = argNode.Attributes["port"];
                if (pathAttr != null)
                {
                    jToken["Path"] = pathAttr.Value;
                }


            }

            // SLAVE children go to the PLC device reader. DeviceList is set only when it returns a
            // non-empty array, so a port without devices has no DeviceList key.
            var deviceNodeList = portNode.SelectNodes("SLAVE");

            if (deviceNodeList != null && deviceNodeList.Count > 0)
            {
                JArray cJArray = DeviceXmlReader.ToView(deviceNodeList);
                if (cJArray != null && cJArray.Count > 0)
                {
                    jToken["DeviceList"] = cJArray;
                }
            }

            return jToken;
        }
    }

}
