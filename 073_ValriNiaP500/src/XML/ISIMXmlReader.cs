/*
 * Declares ToView, which reads a SIM XML node into a JSON token.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace ValriNia.P500.XML
{
    public interface ISIMXmlReader
    {
        JToken ToView(XmlNode param);
    }
}
