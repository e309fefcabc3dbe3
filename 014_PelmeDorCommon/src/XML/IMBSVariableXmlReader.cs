/*
 * Declares converting XML variable nodes into JSON: a node list becomes a JArray, and a single
 * node becomes a JToken.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IMBSVariableXmlReader
    {
        JArray ToView(XmlNodeList variableNodeList);

        JToken ToView(XmlNode variableNode);
    }
}
