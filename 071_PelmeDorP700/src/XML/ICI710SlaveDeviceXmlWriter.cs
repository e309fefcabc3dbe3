/*
 * Declares writing one CI710 slave device JToken as an XmlNode, given the owning document and a
 * parent node.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P700.XML
{
    /// <summary>
    /// 从站设备CI710XML文件写入器。
    /// </summary>
    public interface ICI710SlaveDeviceXmlWriter
    {
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param);
    }
}
