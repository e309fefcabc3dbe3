/*
 * Declares one conversion from a JToken to an XmlNode under a given parent.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IProfiNetCPUETHPortBXmlWriter
    {
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken portJToken);
    }
}
