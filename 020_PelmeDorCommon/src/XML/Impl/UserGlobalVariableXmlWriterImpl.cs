/*
 * Converts user global variable objects into channel XML elements. The name, mode and opc
 * attributes come from the Name, DataType and OPC fields. The list overload applies the single
 * overload to every entry and returns null instead of an empty list.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "UserGlobalVariableXmlWriter", Type = typeof(IUserGlobalVariableXmlWriter))]
    public class UserGlobalVariableXmlWriterImpl : IUserGlobalVariableXmlWriter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray variableJArray)
        {
            log.Debug("将用户全局变量视图列表转化为用户全局变量节点列表...");
            List<XmlNode> nodeList = new List<XmlNode>();
            foreach (JToken variableJToken in variableJArray)
            {
                XmlNode node = this.ToNode(doc, parentNode, variableJToken);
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

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken variableJToken)
        {
            log.Debug("将用户全局变量视图转化为用户全局变量节点...");
            // The element is created in doc but not appended here. The group writer adds it under
            // its GROUP node.
            XmlNode variableNode = doc.CreateElement("channel");

            string nameValue = variableJToken.Value<string>("Name");
            XmlAttribute nameAttr = doc.CreateAttribute("name");
            nameAttr.Value = nameValue;
            variableNode.Attributes.Append(nameAttr);

            string modeValue = variableJToken.Value<string>("DataType");
            XmlAttribute modeAttr = doc.CreateAttribute("mode");
            modeAttr.Value = modeValue;
            variableNode.Attributes.Append(modeAttr);

            // OPC is written as "1" or "0". For example, {Name:"A",DataType:"int",OPC:true} gives
            // <channel name="A" mode="int" opc="1" />.
            bool opcValue = variableJToken.Value<bool>("OPC");
            XmlAttribute opcAttr = doc.CreateAttribute("opc");
            opcAttr.Value = opcValue ? "1" : "0";
            variableNode.Attributes.Append(opcAttr);
            log.Debug("转化完成");
            return variableNode;
        }
    }
}
