/*
 * Declares ToView, which reads channels from one XML attribute rather than a node and returns them
 * as a JSON array.
 */
namespace ValriNia.P600.XML
{
    using Newtonsoft.Json.Linq;
    using System.Xml;

    public interface IChannelBXmlReader
    {
        #region 方法

        /// <summary>
        /// XML通道属性转通道列表
        /// </summary>
        /// <param name="channelAttr">通道属性</param>
        /// <returns></returns>
        JArray ToView(XmlAttribute channelAttr);

        #endregion
    }
}
