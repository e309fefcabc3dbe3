/*
 * Declares writing CM720 slave ETH JSON as XML nodes, given the owning XmlDocument and a parent
 * node, either for a whole array or for one ETH token.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.P700.XML.Slave.CM720
{
    /// <summary>
    /// 从站设备CM720ETH口XML文件写入器。
    /// </summary>
    public interface IETHXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param);

        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken ethJJToken);
    }
}
