/*
 * Declares writing CPU COM port JSON as XML nodes, given the owning XmlDocument and a parent node,
 * either for a whole array or for one port token.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.P700.XML.CPU
{
    /// <summary>
    /// CPUCOM口XML文件写入器。
    /// </summary>
    public interface ICOMPortXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param);

        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken portJToken);

    }
}
