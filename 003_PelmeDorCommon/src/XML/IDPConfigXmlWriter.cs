using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    /// <summary>
    /// DP配置XML写入器
    /// </summary>
    public interface IDPConfigXmlWriter
    {
        /// <summary>
        /// 转换成节点
        /// </summary>
        /// <param name="doc">XML文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="configJToken">配置入参</param>
        /// <returns>配置节点</returns>
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken configJToken);
    }
}
