/*
 * Converts XML to JSON: a node list gives a JArray, and a single node gives a JToken.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IProfiNetArgumentAXmlReader
    {
        JArray ToView(XmlNodeList argNodeList);

        JToken ToView(XmlNode argNode);
    }
}
