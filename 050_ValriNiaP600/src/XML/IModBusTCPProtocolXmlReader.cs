/*
 * Declares ToView, turning one XmlNode into a JSON token; IModBusTCPProtocolXmlWriter's ToNode
 * goes the reverse way, given document and parent.
 */
namespace ValriNia.P600.XML
{
    using Newtonsoft.Json.Linq;
    using System.Xml;

    public interface IModBusTCPProtocolXmlReader
    {
        #region 方法

        /// <summary>
        /// TCP协议节点转TCP协议
        /// </summary>
        /// <param name="protocolNode">TCP协议节点</param>
        /// <returns>TCP协议</returns>
        JToken ToView(XmlNode protocolNode);

        #endregion
    }
}
