/*
 * Converts serial port XML elements into JSON objects for a view. The list overload maps each
 * element through the single-node overload and returns null when the list is empty. Unlike the
 * Ethernet readers, it keeps the Path taken from the port attribute rather than renumbering it.
 * The single-node overload copies attributes to JSON keys and turns enable into a boolean. It also
 * normalises several serial settings so that a stored "0" shows as an empty string. When the
 * element has no name attribute, a display name is built from slot and mode.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Xml;

namespace ValriNia.P700.XML.Impl
{
    [AppServiceAttribute(Names = new string[] { "CM730COMPortXmlReader" }, Types = new Type[] { typeof(ICM730COMPortXmlReader) })]
    public class CM730COMPortXmlReaderImpl : ICM730COMPortXmlReader
    {
        public JArray ToView(XmlNodeList param)
        {
            JArray view_ports = new JArray();
            foreach (XmlNode node in param)
            {
                JToken port = this.ToView(node);
                if (port != null)
                {
                    view_ports.Add(port);
                }
            }
            // An empty node list gives null rather than an empty array.
            if (view_ports.Count > 0)
            {
                return view_ports;
            }
            return null;
        }
        public JToken ToView(XmlNode param)
        {
            JToken view_port = new JObject();

            // Held outside the mode check so the fallback name at the end can use it.
            string portTypeName = null;
            //字段：mode
            XmlAttribute modeAttribute = param.Attributes["mode"];
            if (modeAttribute != null)
            {
                portTypeName = modeAttribute.Value;
                view_port["PortTypeName"] = portTypeName;
            }
            //字段：Path
            XmlAttribute portAttribute = param.Attributes["port"];
            if (portAttribute != null)
            {
                string port = portAttribute.Value;
                view_port["Path"] = port;
            }
            //字段：Enable
            XmlAttribute enableAttribute = param.Attributes["enable"];
            if (enableAttribute != null)
            {
                // Only the exact text "1" counts as enabled, so "true" or "01" become false; a
                // missing attribute writes no Enable key at all.
                view_port["Enable"] = (enableAttribute.Value == "1");
            }
            //字段：OrderNumber:槽位号
            int slot = 0;
            XmlAttribute slotAttribute = param.Attributes["slot"];
            if (slotAttribute != null)
            {
                string strSlot = slotAttribute.Value;
                // Empty slot text leaves slot at 0 with no OrderNumber key; non-numeric text makes
                // int.Parse throw.
                if (strSlot != null && strSlot.Length > 0)
                {
                    slot = int.Parse(strSlot);
                    view_port["OrderNumber"] = slot;
                }
            }
            //字段：BaudRate
            string baudRate = null;
            XmlAttribute baudRateAttribute = param.Attributes["speed"];
            if (baudRateAttribute != null)
            {
                baudRate = baudRateAttribute.Value;
                // A stored "0" is shown as an empty string. If the speed attribute is missing, the
                // key is still written below but holds null.
                if (baudRate == "0") { baudRate = ""; }
            }
            view_port["BaudRate"] = baudRate;
            //字段：DataBit
            string dataBit = null;
            XmlAttribute dataBitAttribute = param.Attributes["databits"];
            if (dataBitAttribute != null)
            {
                dataBit = dataBitAttribute.Value;
                // Same rule as the baud rate: "0" becomes empty, an absent attribute leaves the
                // key null.
                if (dataBit == "0") { dataBit = ""; }
            }
            view_port["DataBit"] = dataBit;
            //字段：CheckBit
            string checkBit = null;
            XmlAttribute checkBitAttribute = param.Attributes["parity"];
            if (checkBitAttribute != null)
            {
                checkBit = checkBitAttribute.Value;
                // Parity follows the zero-to-empty rule too, so "0" and "" both reach the view as
                // an empty string.
                if (checkBit == "0") { checkBit = ""; }
            }
            view_port["CheckBit"] = checkBit;
            //字段：StopBit
            string stopBit = null;
            XmlAttribute stopBitAttribute = param.Attributes["stopbits"];
            if (stopBitAttribute != null)
            {
                stopBit = stopBitAttribute.Value;
                if (stopBit == "0") { stopBit = ""; }
            }
            view_port["StopBit"] = stopBit;
            //字段：Interval
            XmlAttribute intervalAttribute = param.Attributes["interval"];
            if (intervalAttribute != null)
            {
                // Interval is copied as-is: there is no "0" normalisation, and there is no key at
                // all when the attribute is absent.
                view_port["Interval"] = intervalAttribute.Value;
            }
            //字段：超时时间
            string strTimeout = null;
            XmlAttribute timeoutAttribute = param.Attributes["timeout"];
            if (timeoutAttribute != null)
            {
                strTimeout = timeoutAttribute.Value;
                // Timeout also maps "0" to an empty string, while any other value such as "500"
                // passes through unchanged.
                if (strTimeout == "0") { strTimeout = ""; }
            }
            view_port["Timeout"] = strTimeout;

            XmlAttribute attr_name = param.Attributes["name"];
            if (attr_name != null)
            {
                view_port["Name"] = attr_name.Value;
            }
            else
            {

                // Example: slot "1" and mode "M" give "COM1(M)"; with no mode attribute the result
                // is "COM1()".
                view_port["Name"] = ("COM" + slot.ToString()) + "(" + portTypeName + ")";
            }
            return view_port;
        }
    }
}
