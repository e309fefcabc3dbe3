/*
 * Declares two ToNode overloads that each take the target XmlDocument and a parent node; an array
 * yields a list of nodes, and one token yields one node.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface ISytavikMQTTPUBTopicVariableXmlWriterB
    {
  
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray variableJArray);
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken variableJToken);
    }
}
