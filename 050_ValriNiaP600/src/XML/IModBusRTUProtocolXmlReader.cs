/*
 * Declares ToView, turning one XmlNode into a JSON token; IModBusRTUProtocolXmlWriter's ToNode
 * goes the reverse way, given document and parent.
 */
namespace ValriNia.P600.XML
{
    using Newtonsoft.Json.Linq;
    using System.Xml;

    public interface IModBusRTUProtocolXmlReader
    {
        #region 方法

        /// <summary>
        /// RTU协议节点转RTU协议
        /// </summary>
        /// <param name="protocolNode">RTU协议节点</param>
        /// <returns>RTU协议</returns>
        JToken ToView(XmlNode protocolNode);

        #endregion
    }
}
