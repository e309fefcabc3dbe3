/*
 * Converts variable XML into JSON: node lists to arrays, single nodes to tokens.
 */
using System.Xml;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Remoter
{
    public interface IChannelVariableXmlReader
    {
        JArray ToView(XmlNodeList param);

        JToken ToView(XmlNode param);
    }
}
