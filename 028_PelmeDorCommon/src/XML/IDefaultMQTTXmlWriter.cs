/*
 * Writes one default MQTT JToken into the document as an XmlNode under a given parent.
 */
using System.Xml;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.XML
{
    //默认MQTT XML文件文本内部结构（节点、属性）写入器接口
    public interface IDefaultMQTTXmlWriter
    {
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken mqttJToken);
    }
}
