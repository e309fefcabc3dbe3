/*
 * Declares ToView, which reads a GPS XML node into a JSON token.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace ValriNia.P500.XML
{
    public interface IGPSXmlReader
    {
        JToken ToView(XmlNode param);
    }
}
