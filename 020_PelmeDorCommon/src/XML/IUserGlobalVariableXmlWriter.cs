/*
 * Contract for turning global variable JSON into XML nodes, either for a whole array of variables
 * or for a single variable.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IUserGlobalVariableXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray variableJArray);
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken variableJToken);
    }
}
