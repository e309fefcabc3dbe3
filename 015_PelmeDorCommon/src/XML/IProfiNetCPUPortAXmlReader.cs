/*
 * Reads XML into JSON: an XmlNodeList gives a JArray, and one node gives a JToken.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IProfiNetCPUPortAXmlReader
    {
        JArray ToView(XmlNodeList portNodeList);

        JToken ToView(XmlNode portNode);
    }
}
