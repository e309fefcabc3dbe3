/*
 * Declares reading one LOC XML node into a JSON token.
 */
using System.Xml;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.XML
{
    public interface ILOCXmlReader
    {
        JToken ToView(XmlNode iocNode);
    }
}
