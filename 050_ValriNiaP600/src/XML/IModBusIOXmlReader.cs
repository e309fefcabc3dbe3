/*
 * Declares ToView, turning one XmlNode into a JSON token; IModBusIOXmlWriter's ToNode goes the
 * reverse way, given a document and parent.
 */
namespace ValriNia.P600.XML
{
    using Newtonsoft.Json.Linq;
    using System.Xml;

    public interface IModBusIOXmlReader
    {
        #region 方法

        /// <summary>
        /// XML MODBUS节点转MODBUS
        /// </summary>
        /// <param name="modbusNode">MODBUS节点</param>
        /// <returns>MODBUS</returns>
        JToken ToView(XmlNode modbusNode);

        #endregion
    }
}
