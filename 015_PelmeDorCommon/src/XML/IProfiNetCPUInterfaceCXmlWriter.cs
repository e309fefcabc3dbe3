/*
 * Converts JSON to XmlNode results within a given XmlDocument under a parent node; a JArray input
 * yields a List, and a JToken a single node.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IProfiNetCPUInterfaceCXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray interfaceJArray);

        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken interfaceJToken);
    }
}
