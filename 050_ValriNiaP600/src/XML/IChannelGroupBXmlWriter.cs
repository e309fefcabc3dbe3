namespace ValriNia.P600.XML
{
    using Newtonsoft.Json.Linq;
    using System.Collections.Generic;
    using System.Xml;

    /// <summary>
    /// Writes JSON groups as XML nodes under parentNode using doc; the array overload returns one
    /// node per group.
    /// </summary>
    public interface IChannelGroupBXmlWriter
    {
        #region 方法

        /// <summary>
        /// 通道组列表转XML通道组节点列表
        /// </summary>
        /// <param name="doc">XML文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="groupJArray">通道组列表</param>
        /// <returns>通道组节点列表</returns>
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray groupJArray);

        /// <summary>
        /// 通道组转XML通道组节点
        /// </summary>
        /// <param name="doc">XML文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="groupJToken">通道组</param>
        /// <returns>通道组节点</returns>
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken groupJToken);

        #endregion
    }
}
