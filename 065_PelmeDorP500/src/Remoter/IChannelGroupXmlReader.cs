/*
 * Turns module XML into JSON, a node list into a JArray and a single node into a JToken;
 * PelmeDor.P500.XML declares a same-named interface.
 */
using System.Xml;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.XML;

namespace PelmeDor.P500.Remoter
{
    public interface IChannelGroupXmlReader
    {
        /// <summary>
        ///     转换通道组列表
        /// </summary>
        JArray ToView(XmlNodeList moduleNodeList);

        /// <summary>
        ///     转换通道组
        /// </summary>
        JToken ToView(XmlNode moduleNode);
    }
}
