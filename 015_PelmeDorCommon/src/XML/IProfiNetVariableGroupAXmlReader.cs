/*
 * Converts XML to JSON, with a node list giving a JArray and a single node giving a JToken.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IProfiNetVariableGroupAXmlReader
    {
        JArray ToView(XmlNodeList groupNodeList);

        JToken ToView(XmlNode groupNode);
    }
}
