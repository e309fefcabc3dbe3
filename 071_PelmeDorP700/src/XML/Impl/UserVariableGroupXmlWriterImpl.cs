/*
 * Turns JSON group objects into GROUP elements, each named from the group's Name. Each group's
 * VariableList is converted into child elements by the user variable writer. The list overload
 * calls the single-group overload for each item and returns null instead of an empty list.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using System;
using System.Collections.Generic;
using System.Xml;

using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.XML.Impl
{
    [AppService(
        Names = new string[] { "UserVariableGroupXmlWriter" },
        Types = new Type[] { typeof(IUserVariableGroupXmlWriter) })]
    public class UserVariableGroupXmlWriterImpl : IUserVariableGroupXmlWriter
    {
        [AppResource("UserVariableXmlWriter")]
        public IUserVariableXmlWriter VariableXmlWriter;

        // The single-group overload always returns an element, so a non-empty input gives one node
        // per group, in order. An empty groupJArray returns null, so callers need a null check.
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray groupJArray)
        {
            List<XmlNode> res = new List<XmlNode>();
            foreach (JToken gJToken in groupJArray)
            {
                XmlNode gNode = ToNode(doc, parentNode, gJToken);
                if (gNode != null)
                {
                    res.Add(gNode);
                }
            }
            if (res.Count > 0)
            {
                return res;
            }
            return null;
        }

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken groupJToken)
        {
            XmlNode set = doc.CreateElement("GROUP");

            XmlAttribute attName = doc.CreateAttribute("name");
            attName.Value = groupJToken.Value<string>("Name");
            set.Attributes.Append(attName);

            // A missing, non-array or empty VariableList still produces the GROUP element, just
            // without child elements.
            if (groupJToken["VariableList"] is JArray vJArray)
            {
                if (vJArray != null && vJArray.Count > 0)
                {
                    List<XmlNode> alarmVariableNodeList = VariableXmlWriter.ToNode(doc, set, vJArray);
                    if (alarmVariableNodeList != null && alarmVariableNodeList.Count > 0)
                    {
                        foreach (XmlNode alarmVariableNode in alarmVariableNodeList)
                        {
                            set.AppendChild(alarmVariableNode);
                        }
                    }
                }
            }


            return set;
        }
    }
}
