/*
 * Turns ETH elements into JSON views for the LOC, ModBus slave, CI710 and CM710 contexts, which
 * share this class through four registered names and interfaces. Each element becomes one object
 * holding name, port, address, enable flag and slot. The list form returns null instead of an
 * empty array.
 */
using System;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.XML.Slave.ModBus.Impl
{
    [AppService(Names = new string[] { "LOCETHXmlReader", "ModBusSlaveETHXmlReader", "CI710ETHXmlReader", "CM710ETHXmlReader" }, Types = new Type[] { typeof(IETHXmlReader), typeof(PelmeDor.P700.XML.LOC.IETHXmlReader), typeof(PelmeDor.P700.XML.Slave.CI710.IETHXmlReader), typeof(PelmeDor.P700.XML.Slave.CM710.IETHXmlReader) })]
    public class ETHXmlReaderImpl : IETHXmlReader, PelmeDor.P700.XML.LOC.IETHXmlReader, PelmeDor.P700.XML.Slave.CI710.IETHXmlReader, PelmeDor.P700.XML.Slave.CM710.IETHXmlReader
    {
        // Each node yields an entry, since the single form always returns an object. A list with
        // no nodes returns null.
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
        // attributes simply leave their keys out.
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
                // enable="1" gives true. Every other value, including "true", gives false.
                jToken[nameof(IETHXmlReader.ViewModel.Enable)] = value == "1";
            }
            xmlAttribute = ethNode.Attributes["slot"];
            if (xmlAttribute != null)
            {
                string text = xmlAttribute.Value;
                // An empty slot adds no OrderNumber. slot="4" gives 4, and non-numeric text throws
                // FormatException from int.Parse.
                if (text != null && text.Length > 0)
                {
                    jToken[nameof(IETHXmlReader.ViewModel.OrderNumber)] = int.Parse(text);
                }
            }
            return jToken;
        }
    }
}
