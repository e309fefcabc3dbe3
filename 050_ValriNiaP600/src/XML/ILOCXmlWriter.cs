namespace ValriNia.P600.XML
{
    using Newtonsoft.Json.Linq;
    using System.Xml;

    /// <summary>
    /// Writes the location token as a node created from doc under parentNode; it is the reverse of
    /// ILOCXmlReader.
    /// </summary>
    public interface ILOCXmlWriter
    {
        #region 方法

        /// <summary>
        /// 位置转XML位置节点
        /// </summary>
        /// <param name="doc">XML文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="locJToken">位置</param>
        /// <returns>位置节点</returns>
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken locJToken);

        #endregion
    }
}
