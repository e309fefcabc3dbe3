namespace ValriNia.P600.XML
{
    using Newtonsoft.Json.Linq;
    using System.Xml;

    /// <summary>
    /// Writes the whole channel array back as a single attribute; it is the reverse of
    /// IChannelBXmlReader.
    /// </summary>
    public interface IChannelBXmlWriter
    {
        #region 方法

        /// <summary>
        /// 通道列表转XML通道属性
        /// </summary>
        /// <param name="doc">XML文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="channelJArray">通道列表</param>
        /// <returns>通道属性</returns>
        XmlAttribute ToNode(XmlDocument doc, XmlNode parentNode, JArray channelJArray);

        #endregion
    }
}
