/*
 * Converts user local variable objects into channel XML elements carrying name, mode and opc
 * attributes, taken from Name, DataType and OPC. The list overload maps every entry through the
 * single overload and yields null when the list ends up empty.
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
    [AppService(Name = "UserLocalVariableXmlWriter", Type = typeof(IUserLocalVariableXmlWriter))]
    public class UserLocalVariableXmlWriterImpl : IUserLocalVariableXmlWriter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray variableJArray)
        {
            log.Debug("将用户本地变量视图列表转化为用户本地变量节点列表...");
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
            log.Debug("将用户本地变量视图转化为用户本地变量节点...");
            // The element belongs to doc but is left unattached. The local group writer appends it
            // under its GROUP node.
            XmlNode variableNode = doc.CreateElement("channel");

            string nameValue = variableJToken.Value<string>("Name");
            XmlAttribute nameAttr = doc.CreateAttribute("name");
            nameAttr.Value = nameValue;
            variableNode.Attributes.Append(nameAttr);

            string modeValue = variableJToken.Value<string>("DataType");
            XmlAttribute modeAttr = doc.CreateAttribute("mode");
            modeAttr.Value = modeValue;
            variableNode.Attributes.Append(modeAttr);

            // The boolean OPC field becomes "1" or "0". For example,
            // {Name:"B",DataType:"bool",OPC:false} gives <channel name="B" mode="bool" opc="0" />.
            bool opcValue = variableJToken.Value<bool>("OPC");
            XmlAttribute opcAttr = doc.CreateAttribute("opc");
            opcAttr.Value = opcValue ? "1" : "0";
            variableNode.Attributes.Append(opcAttr);
            log.Debug("转化完成");
            return variableNode;
        }
    }
}
