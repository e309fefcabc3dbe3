/*
 * Reader contract converting an XmlNodeList to a JArray, or one XmlNode to a JToken.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P500.XML
{
    public interface ISlaveDeviceXmlReader
    {
        JArray ToView(XmlNodeList deviceNodeList);
        JToken ToView(XmlNode deviceNode);
    }
}
