/*
 * Converts one XML node into a JSON token view.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace ValriNia.P700.XML
{
    public interface IIOCXmlReader
    {
        JToken ToView(XmlNode iocNode);
    }
}
