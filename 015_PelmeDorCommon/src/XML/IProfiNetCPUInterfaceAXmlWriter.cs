/*
 * Turns JSON into XmlNode results for a given XmlDocument and parent node; the JArray overload
 * returns one node per entry as a List.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IProfiNetCPUInterfaceAXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray interfaceJArray);

        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken interfaceJToken);
    }
}
