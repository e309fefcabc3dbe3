/*
 * Maps JSON to XmlNode objects for a target document and parent node, with a JArray overload that
 * returns a List.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IProfiNetSlaveDeviceBXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray deviceJArray);

        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken deviceJToken);
    }
}
