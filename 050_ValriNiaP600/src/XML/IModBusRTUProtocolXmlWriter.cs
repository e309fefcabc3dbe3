namespace ValriNia.P600.XML
{
    using Newtonsoft.Json.Linq;
    using System.Xml;

    /// <summary>
    /// Writes the RTU protocol token as a node under parentNode; it is the reverse of the RTU
    /// reader.
    /// </summary>
    public interface IModBusRTUProtocolXmlWriter
    {
        #region 方法

        /// <summary>
        /// RTU协议转RTU协议节点
        /// </summary>
        /// <param name="doc">XML文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="protocolJToken">RTU协议</param>
        /// <returns>RTU协议节点</returns>
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken protocolJToken);

        #endregion
    }
}
