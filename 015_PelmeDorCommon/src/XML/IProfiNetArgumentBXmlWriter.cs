/*
 * Maps JSON to XmlNode results using a target XmlDocument and a parent node; the array overload
 * yields a List of nodes.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IProfiNetArgumentBXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray argJArray);

        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken argJToken);
    }
}
