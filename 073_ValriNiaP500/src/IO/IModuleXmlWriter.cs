/*
 * Declares ToNode, turning a module JSON token into an XmlNode for the given document and parent.
 */
using Newtonsoft.Json.Linq;
using System.Xml;
using PelmeDor.Common.XML;

namespace ValriNia.P500.IO
{
    public interface IModuleXmlWriter
    {
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken moduleJToken);
    }
}
