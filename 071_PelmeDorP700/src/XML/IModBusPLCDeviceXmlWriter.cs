/*
 * Declares writing ModBus PLC device JSON as XML nodes, given the owning XmlDocument and a parent
 * node; the array form returns a list and the token form returns one node.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.P700.XML
{
    /// <summary>
    /// ModBus协议的PLC设备XML文件写入器。
    /// </summary>
    public interface IModBusPLCDeviceXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray deviceJArray);
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken deviceJToken);

    }
}
