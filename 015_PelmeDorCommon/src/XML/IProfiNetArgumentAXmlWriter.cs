/*
 * Produces XmlNode objects from JSON within a given XmlDocument and parent node; the JArray
 * overload returns a list of nodes.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IProfiNetArgumentAXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray argJArray);

        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken argJToken);
    }
}
