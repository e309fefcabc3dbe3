/*
 * Declares ToView overloads: a channel group node list gives an array, and one node gives a token.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace ValriNia.P500.XML
{
    /// <summary>
    /// 从xml中反射出对象
    /// </summary>
    public interface IChannelGroupXmlReader
    {
        JArray ToView(XmlNodeList param);

        JToken ToView(XmlNode param);
    }
}
