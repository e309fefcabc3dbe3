/*
 * Declares one conversion that turns an XML node into a JSON token.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IAliyunMQTTProtocolXmlReader
    {
        JToken ToView(XmlNode param);
    }
}
