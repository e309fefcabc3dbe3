/*
 * Converts channel XML into JSON; the node-list overload yields an array, and the single-node
 * overload yields a token.
 */
using System.Xml;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Remoter
{
    public interface IChannelXmlReader
    {
        /// <summary>
        ///     转换通道列表
        /// </summary>
        JArray ToView(XmlNodeList channelNodeList);

        /// <summary>
        ///     转换通道
        /// </summary>
        JToken ToView(XmlNode channelNode);
    }
}
