using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    /// <summary>
    /// Each variable node is read into a view token, and the list overload returns one token for
    /// each node.
    /// </summary>
    public interface IModBusVariableXmlReader
    {
        /// <summary>
        /// 将变量列表的Xml节点列表转换为变量View数据列表
        /// </summary>
        /// <param name="nodeList">变量列表的Xml节点列表</param>
        /// <returns>变量View数据列表</returns>
        JArray ToView(XmlNodeList nodeList);

        /// <summary>
        /// 将变量的Xml节点转换为变量View数据
        /// </summary>
        /// <param name="variableNode">变量的Xml节点</param>
        /// <returns>变量View数据</returns>
        JToken ToView(XmlNode variableNode);
    }
}
