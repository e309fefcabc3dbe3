/*
 * Contract for turning global variable group JSON into GROUP XML nodes, either for a whole array
 * or for a single group.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IUserGlobalVariableGroupXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray groupJArray);
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken groupJToken);
    }
}
