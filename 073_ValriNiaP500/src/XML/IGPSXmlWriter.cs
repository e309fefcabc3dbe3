/*
 * Declares ToNode, which writes a GPS token as an XmlNode under a parent.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace ValriNia.P500.XML
{
    public interface IGPSXmlWriter
    {
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken gpsJToken);
    }
}
