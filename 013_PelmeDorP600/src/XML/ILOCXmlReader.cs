/*
 * Contract whose one method turns a single XML node into a JSON token.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P600.XML
{
    public interface ILOCXmlReader
    {
        JToken ToView(XmlNode iocNode);

    }
}
