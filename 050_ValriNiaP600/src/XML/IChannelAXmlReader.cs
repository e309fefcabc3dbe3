namespace ValriNia.P600.XML
{
    using Newtonsoft.Json.Linq;
    using System.Xml;

    /// <summary>
    /// Turns channel XML into JSON; the list overload returns an array and the single-node overload
    /// returns one token.
    /// </summary>
    public interface IChannelAXmlReader
    {
        #region 方法

        /// <summary>
        /// XML通道节点列表转通道列表
        /// </summary>
        /// <param name="channelNodeList">通道节点列表</param>
        /// <returns>通道列表</returns>
        JArray ToView(XmlNodeList channelNodeList);

        /// <summary>
        /// XML通道节点转通道
        /// </summary>
        /// <param name="channelNode">通道节点</param>
        /// <returns>通道</returns>
        JToken ToView(XmlNode channelNode);

        #endregion
    }
}
