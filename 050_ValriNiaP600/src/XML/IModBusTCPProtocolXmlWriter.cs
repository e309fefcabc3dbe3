namespace ValriNia.P600.XML
{
    using Newtonsoft.Json.Linq;
    using System.Xml;

    /// <summary>
    /// Writes the TCP protocol token as a node under parentNode; it is the reverse of the TCP
    /// reader.
    /// </summary>
    public interface IModBusTCPProtocolXmlWriter
    {
        #region 方法

        /// <summary>
        /// TCP协议转TCP协议节点
        /// </summary>
        /// <param name="doc">XML文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="protocolJToken">TCP协议</param>
        /// <returns>TCP协议节点</returns>
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken protocolJToken);

        #endregion
    }
}
