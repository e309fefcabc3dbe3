/*
 * Declares conversion of an XmlNodeList into a JArray, or of one XmlNode into a JToken.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IPLCDeviceXmlReader
    {
        JArray ToView(XmlNodeList param);
        JToken ToView(XmlNode param);
    }
}
