/*
 * Declares ToView, which reads a database XML node into a JSON token.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace ValriNia.P500.XML
{
    public interface IDataBaseXmlReader
    {
        JToken ToView(XmlNode param);
    }
}
