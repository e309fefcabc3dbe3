/*
 * Converts XML to JSON, with an XmlNodeList becoming a JArray and a single node becoming a JToken.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IProfiNetSlaveDeviceAXmlReader
    {
        JArray ToView(XmlNodeList deviceNodeList);

        JToken ToView(XmlNode deviceNode);
    }
}
