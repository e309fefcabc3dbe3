using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML
{
    /// <summary>
    /// Nodes are created in doc under parentNode, and the list overload returns one node for each
    /// item in order.
    /// </summary>
    public interface IModBusVariableXmlWriter
    {
        /// <summary>
        /// 将变量列表数据列表转换为Xml节点列表
        /// </summary>
        /// <param name="doc">Xml文档</param>
        /// <param name="parentNode">父节点 TreeNode，TableNodeEntityGroup Type ModBusTco</param>
        /// <param name="param">变量列表数据列表</param>
        /// <returns>变量Xml节点列表</returns>
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param);

        /// <summary>
        /// 将变量数据转换为变量Xml节点
        /// </summary>
        /// <param name="doc">Xml文档</param>
        /// <param name="parentNode">父节点 TreeNode，TableNodeEntityGroup Type ModBusTco</param>
        /// <param name="variableJToken">变量数据</param>
        /// <returns>变量Xml节点</returns>
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken variableJToken);
    }
}
