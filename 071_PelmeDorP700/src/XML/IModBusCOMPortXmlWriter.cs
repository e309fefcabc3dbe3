/*
 * Declares writing ModBus COM port JSON as XML nodes, given the owning XmlDocument and a parent
 * node, either for a whole array or for one port token.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.P700.XML
{
    /// <summary>
    /// ModBus协议的COM口XML文件写入器。
    /// </summary>
    public interface IModBusCOMPortXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray portJArray);
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken portJToken);
    }

}
