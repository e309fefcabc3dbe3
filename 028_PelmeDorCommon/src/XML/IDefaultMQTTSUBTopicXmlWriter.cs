/*
 * Writes subscribe topics into an XML document under a given parent node, returning one XmlNode
 * per token or a list for a JArray.
 */
using System.Collections.Generic;
using System.Xml;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.XML
{
    //默认MQTT订阅主题XML文件文本内部结构（节点、属性）写入器接口
    public interface IDefaultMQTTSUBTopicXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray topicJArray);

        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken topicJToken);
    }
}
