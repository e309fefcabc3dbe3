/*
 * Declares ToView, turning one XmlNode into a JSON token; ILOCXmlWriter's ToNode goes the opposite
 * way.
 */
namespace ValriNia.P600.XML
{
    using Newtonsoft.Json.Linq;
    using System.Xml;

    public interface ILOCXmlReader
    {
        #region 方法

        /// <summary>
        /// XML位置节点转位置
        /// </summary>
        /// <param name="locNode">位置节点</param>
        /// <returns>位置</returns>
        JToken ToView(XmlNode locNode);

        #endregion
    }
}
