/*
 * Reads subscribe-topic XML into JSON: a node list becomes a JArray, and one node becomes a
 * JToken.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    //默认MQTT订阅主题XML文件文本内部结构（节点、属性）读取器接口
    public interface IDefaultMQTTSUBTopicXmlReader
    {
        JArray ToView(XmlNodeList param);

        JToken ToView(XmlNode param);
    }
}
