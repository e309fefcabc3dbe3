/*
 * Converts a single XML node into a JSON token view.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace ValriNia.P700.XML
{
    public interface ICM710XmlReader
    {
        JToken ToView(XmlNode param);
    }
}
