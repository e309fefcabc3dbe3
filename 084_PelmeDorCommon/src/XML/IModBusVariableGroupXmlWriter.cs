using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML
{
    /// <summary>
    /// The parentNode argument lets each new node be attached under its parent in the tree.
    /// </summary>
    public interface IModBusVariableGroupXmlWriter
    {
        /// <summary>
        /// 将变量组列表数据列表转换为Xml节点列表
        /// </summary>
        /// <param name="doc">Xml文档</param>
        /// <param name="parentNode">父节点 TreeNode，TableNodeEntityGroup Type ModBusTco</param>
        /// <param name="param">变量组列表数据列表</param>
        /// <returns>变量组Xml节点列表</returns>
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param);

        /// <summary>
        /// 将变量组数据转换为Xml节点
        /// </summary>
        /// <param name="doc">Xml文档</param>
        /// <param name="parentNode">父节点 TreeNode，TableNodeEntityGroup Type ModBusTco</param>
        /// <param name="groupJToken">变量组数据</param>
        /// <returns>变量组Xml节点</returns>
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken groupJToken);
    }
}
