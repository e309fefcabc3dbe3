/*
 * Declares ToView, which reads an activation XML node into a JSON token.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace ValriNia.P500.XML
{
    public interface IActivationXmlReader
    {
        JToken ToView(XmlNode param);
    }
}
