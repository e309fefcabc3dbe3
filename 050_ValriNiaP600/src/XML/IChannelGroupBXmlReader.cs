namespace ValriNia.P600.XML
{
    using Newtonsoft.Json.Linq;
    using System.Xml;

    /// <summary>
    /// Group reader B, whose output the B writer turns back into XML; it mirrors reader A's
    /// overloads.
    /// </summary>
    public interface IChannelGroupBXmlReader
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
