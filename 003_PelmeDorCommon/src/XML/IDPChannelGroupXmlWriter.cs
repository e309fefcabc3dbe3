using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML
{
    /// <summary>
    /// DP通道组XML写入器
    /// </summary>
    public interface IDPChannelGroupXmlWriter
    {
        /// <summary>
        /// 转换成模块段节点集合
        /// </summary>
        /// <param name="doc">XML文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="param">入参</param>
        /// <returns>模块段节点</returns>
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param);

        /// <summary>
        /// 转换成通道组节点
        /// </summary>
        /// <param name="doc">XML文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="moduleJToken">模块</param>
        /// <returns>通道组节点</returns>
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken moduleJToken);
    }
}
