/*
 * Converts serial-port XML elements into JSON objects with the keys that COMPortAdapterImpl
 * merges. ToView(XmlNodeList) calls ToView(XmlNode) for each node and collects the results. The
 * single-node overload reads a fixed set of optional attributes and writes only the keys whose
 * attribute exists, so an output object can be partial or even empty.
 */
using System;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter.CPU.Impl
{
    [AppService(Names = new string[] { "RemoteCOMPortXmlReader" }, Types = new Type[] { typeof(ICOMPortXmlReader) })]
    public class COMPortXmlReaderImpl:ICOMPortXmlReader
    {
        /// <summary>
        /// 将XmlNodeList转换为JArray
        /// </summary>
        /// <param name="comNodeList"></param>
        /// <returns></returns>
        public JArray ToView(XmlNodeList comNodeList)
        {
            JArray comJArray = new JArray();
            foreach (XmlNode comNode in comNodeList)
            {
                JToken comJToken = this.ToView(comNode);
                if(null != comJToken)
                {
                    comJArray.Add(comJToken);
                }
            }
            // A list with no nodes yields null, not an empty array.
            if(comJArray.Count > 0)
            {
                return comJArray;
            } else
            {
                return null;
            }
        }

        /// <summary>
        /// 将XmlNode转换为JToken
        /// </summary>
        /// <param name="comNode"></param>
        /// <returns></returns>
        public JToken ToView(XmlNode comNode)
        {
            // Attribute names are looked up exactly as written, case included.
            JToken comJToken = new JObject();
            XmlAttribute portAttribute = comNode.Attributes["port"];
            if (portAttribute != null)
            {
                // The port attribute fills both PortType and Path with the same text.
                comJToken["PortType"] = portAttribute.Value;
                comJToken["Path"] = portAttribute.Value;
            }
            XmlAttribute modeAttribute = comNode.Attributes["mode"];
            if (modeAttribute != null)
            {
                comJToken["PortTypeName"] = modeAttribute.Value;
            }
            XmlAttribute enableAttribute = comNode.Attributes["enable"];
            if(enableAttribute != null)
            {
                var enableValue = enableAttribute.Value;
                // Only the exact text "1" counts as enabled; "true", "01" or " 1" all give false.
                comJToken["Enable"] = (enableValue == "1");
            }
            XmlAttribute slotAttribute = comNode.Attributes["slot"];
            if (slotAttribute != null)
            {
                var slotValue = slotAttribute.Value;
                if (slotValue != null && slotValue.Length > 0)
                {
                    // int.Parse throws on text that is not a plain integer, such as "A1", and
                    // nothing catches it, so one bad slot attribute aborts the whole list
                    // conversion. An empty slot leaves OrderNumber unset.
                    comJToken["OrderNumber"] = int.Parse(slotValue);
                }
            }
            XmlAttribute speedAttribute = comNode.Attributes["speed"];
            if (speedAttribute != null)
            {
                // Speed, data bits, parity and stop bits stay strings, while OrderNumber and
                // Timeout become integers.
                comJToken["BaudRate"] = speedAttribute.Value;
            }
            XmlAttribute dataBitsAttribute = comNode.Attributes["databits"];
            if (dataBitsAttribute != null)
            {
                comJToken["DataBit"] = dataBitsAttribute.Value;
            }
            XmlAttribute checkBitAttribute = comNode.Attributes["parity"];
            if (checkBitAttribute != null)
            {
                comJToken["CheckBit"] = checkBitAttribute.Value;
            }
            XmlAttribute stopBitAttribute = comNode.Attributes["stopbits"];
            if (stopBitAttribute != null)
            {
                comJToken["StopBit"] = stopBitAttribute.Value;
            }
            XmlAttribute timeoutAttribute = comNode.Attributes["timeout"];
            if (timeoutAttribute != null)
            {
                var timeoutValue = timeoutAttribute.Value;
                if (timeoutValue != null && timeoutValue.Length > 0)
                {
                    // Convert.ToInt32 throws on non-numeric text, and empty text is skipped so
                    // Timeout stays unset. Example: timeout="500" stores the number 500.
                    comJToken["Timeout"] = Convert.ToInt32(timeoutValue);
                }
            }
            return comJToken;
        }
    }
}
