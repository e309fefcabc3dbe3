/*
 * Maps JSON to XmlNode results for a given document and parent node; the JArray overload returns a
 * List.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IProfiNetCPUPortAXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray portJArray);

        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken portJToken);
    }
}
