/*
 * Converts serial-port XML elements into JSON objects for a CM710 device view. The list overload
 * passes each element through the single-node overload and collects the results. The single-node
 * overload copies attributes to named properties, turns a zero line setting or timeout into an
 * empty string, and builds a default name from the slot and mode when no name is given.
 */
using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;

namespace ValriNia.P700.XML.Impl
{
    [AppService(Names = new string[] { "CM710COMPortXmlReader" }, 
        Types = new Type[] { typeof(ICM710COMPortXmlReader) })]
    public class CM710COMPortXmlReaderImpl : ICM710COMPortXmlReader
    {
        public JArray ToView(XmlNodeList param)
        {
            JArray comList = new JArray();
            foreach (XmlNode comNode in param)
            {
                JToken comObj = ToView(comNode);
                if (comObj != null)
                {
                    comList.Add(comObj);
                }
            }

            // An empty input returns null rather than an empty array, so callers must treat null
            // as "no ports".
            if (comList.Count > 0)
            {
                return comList;
            }

            return null;
        }

        public JToken ToView(XmlNode param)
        {
            JToken comObj = new JObject();

            string portType = null;

            // The mode is also kept in portType because the default name at the end needs it.
            XmlAttribute mode = param.Attributes["mode"];
            if (mode != null)
            {
                portType = mode.Value;
                comObj["PortTypeName"] = portType;
            }

            XmlAttribute port = param.Attributes["port"];
            if (port != null)
            {
                comObj["Path"] = port.Value;
            }

            XmlAttribute enable = param.Attributes["enable"];
            if (enable != null)
            {
                comObj["Enable"] = (enable.Value == "1");
            }

            // orderNum stays 0 when slot is missing or empty, and that 0 then appears in the
            // default name. A non-numeric slot makes int.Parse throw FormatException, which ends
            // the whole conversion.
            int orderNum = 0;
            XmlAttribute orderNumber = param.Attributes["slot"];
            if (orderNumber != null)
            {
                string value = orderNumber.Value;
                if (value != null && value.Length > 0)
                {
                    orderNum = int.Parse(value);
                    comObj["OrderNumber"] = orderNum;
                }
            }

            // For baud rate, data bits, parity, stop bits and timeout, exactly "0" becomes an
            // empty string and a missing attribute becomes JSON null, but the property is always
            // written. Any other text, including "00", passes through unchanged.
            string baud = null;
            XmlAttribute speed = param.Attributes["speed"];
            if (speed != null)
            {
                baud = speed.Value;
                if (baud == "0")
                {
                    baud = "";
                }
            }
            comObj["BaudRate"] = baud;

            string databits = null;
            XmlAttribute dataBits = param.Attributes["databits"];
            if (dataBits != null)
            {
                databits = dataBits.Value;
                if (databits == "0")
                {
                    databits = "";
                }
            }
            comObj["DataBit"] = databits;

            string paritybits = null;
            XmlAttribute parityBits = param.Attributes["parity"];
            if (parityBits != null)
            {
                paritybits = parityBits.Value;
                if (paritybits == "0")
                {
                    paritybits = "";
                }
            }
            comObj["CheckBit"] = paritybits;

            string stopbits = null;
            XmlAttribute stopBits = param.Attributes["stopbits"];
            if (stopBits != null)
            {
                stopbits = stopBits.Value;
                if (stopbits == "0")
                {
                    stopbits = "";
                }
            }
            comObj["StopBit"] = stopbits;

            // Interval has no zero mapping and is left out entirely when its attribute is missing.
            XmlAttribute interval = param.Attributes["interval"];
            if (interval != null)
            {
                comObj["Interval"] = interval.Value;
            }

            string timeoutStr = null;
            XmlAttribute timeOut = param.Attributes["timeout"];
            if (timeOut != null)
            {
                timeoutStr = timeOut.Value;
                if (timeoutStr == "0")
                {
                    timeoutStr = "";
                }
            }
            comObj["Timeout"] = timeoutStr;

            XmlAttribute name = param.Attributes["name"];
            if (name != null)
            {
                comObj["Name"] = name.Value;
            }
            else
            {
                // Example: slot "2" and mode "A" give "COM2(A)". With no slot the name is
                // "COM0(A)", and with no mode the null portType concatenates as empty, giving
                // "COM2()".
                comObj["Name"] = "COM" + orderNum.ToString() + "(" + portType + ")";
            }

            return comObj;
        }
    }
}
