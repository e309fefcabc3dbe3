namespace ValriNia.P600.XML
{
    using Newtonsoft.Json.Linq;
    using System.Xml;

    /// <summary>
    /// Group reader A; it has the same overloads as reader B, and callers pick one by its interface
    /// type.
    /// </summary>
    public interface IChannelGroupAXmlReader
    {
        #region 方法

        /// <summary>
        /// XML通道组节点列表转通道组列表
        /// </summary>
        /// <param name="groupNodeList">通道组节点列表</param>
        /// <returns>通道组列表</returns>
        JArray ToView(XmlNodeList groupNodeList);

        /// <summary>
        /// XML通道组节点转通道组
        /// </summary>
        /// <param name="groupNode">通道节点</param>
        /// <returns>通道</returns>
        JToken ToView(XmlNode groupNode);

        #endregion
    }
}
