/*
 * Writes default MQTT variables into an XML document under a given parent node, returning an
 * XmlNode per token or a list for a JArray.
 */
using System.Collections.Generic;
using System.Xml;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.XML
{
    //默认MQTT变量XML文件文本内部结构（节点、属性）写入器接口
    public interface IDefaultMQTTVariableXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray variableJArray);

        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken variableJToken);
    }
}
