/*
 * Declares writing ModBus slave COM JSON as XML nodes, given the owning XmlDocument and a parent
 * node; the array form returns a list and the token form returns one node.
 */
using System.Collections.Generic;
using System.Xml.XPath;
using System.Xml;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.XML.Slave.ModBus
{
    /// <summary>
    /// 从站设备ModBus的COM口XML文件写入器。
    /// </summary>
    public interface ICOMXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param);

        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken comJToken);
    }
}
