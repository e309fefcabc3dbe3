/*
 * Turns JSON into XmlNode results for a given XmlDocument and parent node; the JArray overload
 * returns a List of nodes.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IProfiNetInterfaceSubModuleAXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray moduleJArray);

        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken moduleJToken);
    }
}
