/*
 * Declares writing one status variable JSON token as an XML node under a parent in the given
 * document.
 */
using System.Xml;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.XML
{
    public interface IChannelStatusVariableXmlWriter
    {
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken variableJToken);
    }
}
