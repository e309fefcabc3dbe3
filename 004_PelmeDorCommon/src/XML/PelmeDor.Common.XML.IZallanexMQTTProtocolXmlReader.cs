/*
 * Declares conversion of an XML node into a JSON token view.
 */
using System.Xml;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.XML
{
    public interface IZallanexMQTTProtocolXmlReader
    {
        JToken ToView(XmlNode param);
    }
}
