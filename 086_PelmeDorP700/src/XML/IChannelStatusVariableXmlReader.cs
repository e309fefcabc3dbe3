/*
 * Declares reading one status variable XML node into a JSON token.
 */
using System.Xml;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.XML
{
    public interface IChannelStatusVariableXmlReader
    {
        JToken ToView(XmlNode variableNode);
    }
}
