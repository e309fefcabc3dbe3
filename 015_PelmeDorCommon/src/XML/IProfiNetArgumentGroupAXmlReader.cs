/*
 * Reads XML into JSON, returning a JArray for a node list and a JToken for a single node.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IProfiNetArgumentGroupAXmlReader
    {
        JArray ToView(XmlNodeList groupNodeList);

        JToken ToView(XmlNode groupNode);
    }
}
