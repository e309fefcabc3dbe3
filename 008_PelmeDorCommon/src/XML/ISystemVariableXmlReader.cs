/*
 * Declares overloads that convert an XmlNodeList into a JArray and a single XmlNode into a JToken.
 */
using System.Xml;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.XML
{
    public interface ISystemVariableXmlReader
    {
        JArray ToView(XmlNodeList param);

        JToken ToView(XmlNode param);
    }

}
