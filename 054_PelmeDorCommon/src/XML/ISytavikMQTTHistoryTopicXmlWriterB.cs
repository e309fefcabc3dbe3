/*
 * Declares two ToNode overloads that each take the target XmlDocument and a parent node; an array
 * yields a list of nodes, and one token yields one node.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface ISytavikMQTTHistoryTopicXmlWriterB
    {
  
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray topicJArray);
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken topicJToken);
    }
}
