/*
 * Contract for turning an XML node into a JSON view.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IOneNetMQTTProtocolXmlReader
    {
        JToken ToView(XmlNode param);
    }
}
