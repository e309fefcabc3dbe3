using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML
{
    /// <summary>
    /// DP通道XML写入器
    /// </summary>
    public interface IDPChannelXmlWriter
    {
        /// <summary>
        /// 转换成模块段节点
        /// </summary>
        /// <param name="doc">XML文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="param">入参</param>
        /// <returns>模块段节点</returns>
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param);

        /// <summary>
        /// 转换成通道节点
        /// </summary>
        /// <param name="doc">XML文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="param">通道入参</param>
        /// <returns>通道节点</returns>
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param);
    }
}
