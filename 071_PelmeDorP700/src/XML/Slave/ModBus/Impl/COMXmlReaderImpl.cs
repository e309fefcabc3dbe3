/*
 * Reads COM elements into JSON views. The LOC, ModBus slave and CI710 contexts all share this
 * class through its three registered names and interfaces. Top-level attributes give port type,
 * mode, enable flag and slot, and an optional ARG child supplies the serial settings. The list
 * form returns null instead of an empty array.
 */
using System;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.XML.Slave.ModBus.Impl
{
    [AppService(Names = new string[] { "LOCCOMXmlReader", "ModBusSlaveCOMXmlReader", "CI710COMXmlReader" }, Types = new Type[] { typeof(ICOMXmlReader), typeof(PelmeDor.P700.XML.LOC.ICOMXmlReader), typeof(PelmeDor.P700.XML.Slave.CI710.ICOMXmlReader) })]
    public class COMXmlReaderImpl : ICOMXmlReader, PelmeDor.P700.XML.LOC.ICOMXmlReader, PelmeDor.P700.XML.Slave.CI710.ICOMXmlReader
    {
        // Every element produces an entry, because the single form always returns an object.
        public JArray ToView(XmlNodeList comNodeList)
        {
            JArray jArray = new JArray();
            foreach (XmlNode comNode in comNodeList)
            {
                JToken jToken = ToView(comNode);
                if (jToken != null)
                {
                    jArray.Add(jToken);
                }
            }
            if (jArray.Count > 0)
            {
                return jArray;
            }
            return null;
        }

        // Mapping: type→PortType, mode→PortTypeName, slot→OrderNumber. On ARG: port→Path,
        // speed→BaudRate, databits→DataBit, parity→CheckBit, stopbits→StopBit, timeout→Timeout.
        // Absent attributes leave their keys out of the result.
        public JToken ToView(XmlNode comNode)
        {
            JToken jToken = new JObject();
            XmlAttribute xmlAttribute = comNode.Attributes["type"];
            if (xmlAttribute != null)
            {
                jToken[nameof(ICOMXmlReader.ViewModel.PortType)] = xmlAttribute.Value;
            }
            xmlAttribute = comNode.Attributes["mode"];
            if (xmlAttribute != null)
            {
                jToken[nameof(ICOMXmlReader.ViewModel.PortTypeName)] = xmlAttribute.Value;
            }
            xmlAttribute = comNode.Attributes["enable"];
            if (xmlAttribute != null)
            {
                string value = xmlAttribute.Value;
                // Only the exact text "1" counts as enabled.
                jToken[nameof(ICOMXmlReader.ViewModel.Enable)] = value == "1";
            }
            xmlAttribute = comNode.Attributes["slot"];
            if (xmlAttribute != null)
            {
                string text = xmlAttribute.Value;
                if (text != null && text.Length > 0)
                {
                    // slot="2" gives OrderNumber 2. An empty slot is skipped, and text like "A"
                    // throws FormatException from int.Parse.
                    jToken[nameof(ICOMXmlReader.ViewModel.OrderNumber)] = int.Parse(text);
                }
            }
            // Without an ARG child, the view has no serial settings and no Path at all.
            XmlNode xmlNode = comNode.SelectSingleNode("ARG");
            if (xmlNode != null)
            {
                xmlAttribute = xmlNode.Attributes["port"];
                if (xmlAttribute != null)
                {
                    jToken[nameof(ICOMXmlReader.ViewModel.Path)] = xmlAttribute.Value;
                }
                xmlAttribute = xmlNode.Attributes["speed"];
                if (xmlAttribute != null)
                {
                    // Baud rate, data bits, parity and stop bits stay strings. Only timeout is
                    // converted to a number below.
                    jToken[nameof(ICOMXmlReader.ViewModel.BaudRate)] = xmlAttribute.Value;
                }
                xmlAttribute = xmlNode.Attributes["databits"];
                if (xmlAttribute != null)
                {
                    jToken[nameof(ICOMXmlReader.ViewModel.DataBit)] = xmlAttribute.Value;
                }
                xmlAttribute = xmlNode.Attributes["parity"];
                if (xmlAttribute != null)
                {
                    jToken[nameof(ICOMXmlReader.ViewModel.CheckBit)] = xmlAttribute.Value;
                }
                xmlAttribute = xmlNode.Attributes["stopbits"];
                if (xmlAttribute != null)
                {
                    jToken[nameof(ICOMXmlReader.ViewModel.StopBit)] = xmlAttribute.Value;
                }
                xmlAttribute = xmlNode.Attributes["timeout"];
                if (xmlAttribute != null)
                {
                    string value2 = xmlAttribute.Value;
                    if (value2 != null && value2.Length > 0)
                    {
                        // timeout="500" gives 500. Text such as "1s" throws FormatException, and a
                        // value beyond the Int32 range throws OverflowException.
                        jToken[nameof(ICOMXmlReader.ViewModel.Timeout)] = Convert.ToInt32(value2);
                    }
                }
                xmlAttribute = xmlNode.Attributes["port"];
                if (xmlAttribute != null)
                {
                    jToken[nameof(ICOMXmlReader.ViewModel.Path)] = xmlAttribute.Value;
                }
            }
            return jToken;
        }
    }
}
