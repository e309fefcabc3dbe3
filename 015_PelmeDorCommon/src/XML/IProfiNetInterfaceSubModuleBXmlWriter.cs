/*
 * Maps JSON to XmlNode objects within a document under a parent node, with a JArray overload that
 * yields a List.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IProfiNetInterfaceSubModuleBXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray moduleJArray);

        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken moduleJToken);
    }
}
