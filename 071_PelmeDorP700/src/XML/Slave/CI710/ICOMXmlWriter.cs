/*
 * Declares writing CI710 slave COM JSON as XML nodes, given the owning XmlDocument and a parent
 * node, either for a whole array or for one COM token.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.P700.XML.Slave.CI710
{
    /// <summary>
    /// 从站设备CI710COM口XML文件写入器。
    /// </summary>
    public interface ICOMXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param);

        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken comJToken);
    }
}
