/*
 * Reads one default MQTT XML node into a JToken view.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    //默认MQTT XML文件文本内部结构（节点、属性）读取器接口
    public interface IDefaultMQTTXmlReader
    {
        JToken ToView(XmlNode param);
    }
}
