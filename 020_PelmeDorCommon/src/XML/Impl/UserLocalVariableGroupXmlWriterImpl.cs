/*
 * Turns local variable group objects into GROUP XML elements. Each element carries the group's
 * Name and gets one channel child per VariableList entry, built by the injected local variable
 * writer. The list overload runs the single-group overload over every group. Nodes are created in
 * doc but left unattached for the caller to append.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "UserLocalVariableGroupXmlWriter", Type = typeof(IUserLocalVariableGroupXmlWriter))]
    public class UserLocalVariableGroupXmlWriterImpl : IUserLocalVariableGroupXmlWriter
    {
        [AppResource("UserLocalVariableXmlWriter")]
        public IUserLocalVariableXmlWriter VariableXmlWriter;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Gives null instead of an empty list when nothing is produced. Three input groups yield
        /// three GROUP nodes in the same order.
        /// </summary>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray groupJArray)
        {
            log.Debug("将用户本地变量本地分组视图列表转化为用户本地变量分组节点列表...");
            List<XmlNode> nodeList = new List<XmlNode>();
            foreach (JToken groupJToken in groupJArray)
            {
                XmlNode node = this.ToNode(doc, parentNode, groupJToken);
                if (node != null)
                {
                    nodeList.Add(node);
                }
            }
            log.Debug("转化完成");
            if (nodeList.Count > 0)
            {
                return nodeList;
            }
            return null;
        }

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken groupJToken)
        {
            log.Debug("将用户本地变量分组视图转化为用户本地变量分组节点...");
            
            XmlNode groupNode = doc.CreateElement("GROUP");
            string nameValue = groupJToken.Value<string>("Name");
            XmlAttribute nameAttr = doc.CreateAttribute("name");
            nameAttr.Value = nameValue;
            groupNode.Attributes.Append(nameAttr);

            // A VariableList that is missing, not an array or empty leaves the GROUP element with
            // just its name attribute.
            JArray variableListJArray = groupJToken["VariableList"] as JArray;
            if (variableListJArray != null && variableListJArray.Count > 0)
            {
                // The returned channel nodes are not yet in the tree, so each is appended under
                // groupNode here, in order.
                List<XmlNode> variableNodeList = this.VariableXmlWriter.ToNode(doc, groupNode, variableListJArray);

                if (variableNodeList != null && variableNodeList.Count > 0)
                {
                    foreach (XmlNode variableNode in variableNodeList)
                    {
                        groupNode.AppendChild(variableNode);
                    }
                }
            }
            log.Debug("转化完成");
            return groupNode;
        }
    }
}
