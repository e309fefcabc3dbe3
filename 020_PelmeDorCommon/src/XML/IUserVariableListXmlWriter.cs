/*
 * Contract for turning a combined user variable list token into one XML node.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IUserVariableListXmlWriter
    {
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken variableListJToken);

    }
}
