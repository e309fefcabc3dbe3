namespace ValriNia.P600.XML
{
    using Newtonsoft.Json.Linq;
    using System.Xml;

    /// <summary>
    /// Writes the ModBus token as a node under parentNode; it is the reverse of IModBusIOXmlReader.
    /// </summary>
    public interface IModBusIOXmlWriter
    {
        #region 方法

        /// <summary>
        /// MODBUS转XML MODBUS节点
        /// </summary>
        /// <param name="doc">XML文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="modbusJToken">MODBUS</param>
        /// <returns>MODBUS节点</returns>
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken modbusJToken);

        #endregion
    }
}
