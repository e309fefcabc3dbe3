/*
 * Turns ETH elements of a CM720 slave into JSON views. Each element becomes one object holding
 * name, port, address, enable flag and slot. The list form wraps the single form and returns null
 * instead of an empty array.
 */
using System;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.XML.Slave.CM720.Impl
{
    [AppService(Names = new string[] { "CM720ETHXmlReader" }, Types = new Type[] { typeof(IETHXmlReader) })]
    public class ETHXmlReaderImpl : IETHXmlReader
    {
        // The single form never returns null, so every element appears in the array. An empty node
        // list gives null, which callers must check.
        public JArray ToView(XmlNodeList ethNodeList)
        {
            JArray jArray = new JArray();
            foreach (XmlNode ethNode in ethNodeList)
            {
                JToken jToken = ToView(ethNode);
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

        // Mapping: name→Name, port→Path, addr→IPAddress, enable→Enable, slot→OrderNumber. Missing
        // attributes leave their keys out.
        public JToken ToView(XmlNode ethNode)
        {
            JToken jToken = new JObject();
            XmlAttribute xmlAttribute = ethNode.Attributes["name"];
            if (xmlAttribute != null)
            {
                jToken[nameof(IETHXmlReader.ViewModel.Name)] = xmlAttribute.Value;
            }
            xmlAttribute = ethNode.Attributes["port"];
            if (xmlAttribute != null)
            {
                jToken[nameof(IETHXmlReader.ViewModel.Path)] = xmlAttribute.Value;
            }
            xmlAttribute = ethNode.Attributes["addr"];
            if (xmlAttribute != null)
            {
                jToken[nameof(IETHXmlReader.ViewModel.IPAddress)] = xmlAttribute.Value;
            }
            xmlAttribute = ethNode.Attributes["enable"];
            if (xmlAttribute != null)
            {
                string value = xmlAttribute.Value;
                // Only "1" becomes true. "0", "yes" or "true" all become false.
                jToken[nameof(IETHXmlReader.ViewModel.Enable)] = value == "1";
            }
            xmlAttribute = ethNode.Attributes["slot"];
            if (xmlAttribute != null)
            {
                string text = xmlAttribute.Value;
                // An empty slot is skipped. slot="3" gives OrderNumber 3, while non-numeric text
                // makes int.Parse throw FormatException.
                if (text != null && text.Length > 0)
                {
                    jToken[nameof(IETHXmlReader.ViewModel.OrderNumber)] = int.Parse(text);
                }
            }
            return jToken;
        }
    }
}
