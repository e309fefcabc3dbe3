using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML
{
    /// <summary>
    ///DP设备XML写入器
    /// </summary>
    public interface IDPDeviceXmlWriter
    {
        /// <summary>
        /// 转换成设备节点集合
        /// </summary>
        /// <param name="doc">XML文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="param">入参</param>
        /// <returns>设备节点集合</returns>
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param);

        /// <summary>
        /// 转换成设备节点
        /// </summary>
        /// <param name="doc">XML文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="deviceJToken">设备</param>
        /// <returns>设备节点</returns>
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken deviceJToken);
    }
}
