/*
 * Turns global variable group objects into GROUP XML elements. Each element is named from the
 * group's Name and holds one channel element per entry of its VariableList, built by the injected
 * variable writer. The list overload maps each group through the single-group overload. Returned
 * nodes are created in doc but not attached, so the caller appends them.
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
    [AppService(Name = "UserGlobalVariableGroupXmlWriter", Type = typeof(IUserGlobalVariableGroupXmlWriter))]
    public class UserGlobalVariableGroupXmlWriterImpl : IUserGlobalVariableGroupXmlWriter
    {
        [AppResource("UserGlobalVariableXmlWriter")]
        public IUserGlobalVariableXmlWriter VariableXmlWriter;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns null rather than an empty list when no node results, so callers must check for
        /// null. For an array of two groups, the result holds two GROUP nodes in input order.
        /// </summary>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray groupJArray)
        {
            log.Debug("将用户全局变量全局分组视图列表转化为用户全局变量分组节点列表...");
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
            log.Debug("将用户全局变量分组视图转化为用户全局变量分组节点...");
            XmlNode groupNode = doc.CreateElement("GROUP");
            string nameValue = groupJToken.Value<string>("Name");
            XmlAttribute nameAttr = doc.CreateAttribute("name");
            nameAttr.Value = nameValue;
            groupNode.Attributes.Append(nameAttr);

            // A missing, non-array or empty VariableList leaves the GROUP element with only its
            // name attribute.
            JArray variableListJArray = groupJToken["VariableList"] as JArray;
            if (variableListJArray != null && variableListJArray.Count > 0)
            {
                // The variable nodes come back unattached, so they are appended here in the order
                // the variable writer returned them.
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
