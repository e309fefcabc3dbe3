/*
 * Reads XML into JSON, giving a JArray for an XmlNodeList and a JToken for one node.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IProfiNetVariableXmlReader
    {
        JArray ToView(XmlNodeList variableNodeList);

        JToken ToView(XmlNode variableNode);
    }
}
