using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    /// <summary>
    /// Each group node is read into a view token, and the list overload returns one token for each
    /// node.
    /// </summary>
    public interface IModBusVariableGroupXmlReader
    {
        /// <summary>
        /// 将变量组列表的Xml节点列表转换为变量组View数据模型
        /// </summary>
        /// <param name="nodeList">变量组列表的Xml节点列表</param>
        /// <returns>变量组View数据模型</returns>
        JArray ToView(XmlNodeList nodeList);

        /// <summary>
        /// 将变量组的Xml节点转换为变量组View数据模型
        /// </summary>
        /// <param name="groupNode">变量组的Xml节点</param>
        /// <returns>变量组View数据模型</returns>
        JToken ToView(XmlNode groupNode);
    }
}
