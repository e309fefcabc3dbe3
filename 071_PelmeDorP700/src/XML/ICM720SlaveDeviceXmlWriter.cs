/*
 * Declares writing one CM720 slave device JToken as an XmlNode, given the owning document and a
 * parent node.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P700.XML
{
    /// <summary>
    /// 从站设备CM720XML文件写入器。
    /// </summary>
    public interface ICM720SlaveDeviceXmlWriter
    {
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param);
    }
}
