/*
 * Builds the VARIABLE element for a combined user variable list shaped like the JObject from
 * UserVariableListBuilderImpl. A non-empty GlobalVariableList becomes a GLOBLE child and a
 * non-empty LocalVariableList becomes a LOCAL child, in that order. Each child is filled with
 * GROUP nodes from the matching group writer. The result is not attached to parentNode, so the
 * caller places it.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "UserVariableListXmlWriter", Type = typeof(IUserVariableListXmlWriter))]
    public class UserVariableListXmlWriterImpl : IUserVariableListXmlWriter
    {
        [AppResource("UserGlobalVariableGroupXmlWriter")]
        public IUserGlobalVariableGroupXmlWriter GlobalGroupXmlWriter;

        [AppResource("UserLocalVariableGroupXmlWriter")]
        public IUserLocalVariableGroupXmlWriter LocalGroupXmlWriter;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken variableListJToken)
        {
            log.Debug("将用户变量列表视图转化为用户变量列表节点...");
            XmlNode variableListNode = doc.CreateElement("VARIABLE");

            JArray globalGroupListJArray = variableListJToken["GlobalVariableList"] as JArray;
            // When neither list has entries, an empty VARIABLE element is returned rather than
            // null.
            if (globalGroupListJArray != null && globalGroupListJArray.Count > 0)
            {
                XmlNode globalGroupListNode = doc.CreateElement("GLOBLE");
                // The group writer returns null only when it produces no nodes, and each group
                // always yields a node. So here GLOBLE ends up with one GROUP per global group.
                List<XmlNode> globalGroupNodeList = this.GlobalGroupXmlWriter.ToNode(doc, globalGroupListNode, globalGroupListJArray);

                if (globalGroupNodeList != null && globalGroupNodeList.Count > 0)
                {
                    foreach (XmlNode groupNode in globalGroupNodeList)
                    {
                        globalGroupListNode.AppendChild(groupNode);
                    }
                }
                variableListNode.AppendChild(globalGroupListNode);
            }

            JArray localGroupListJArray = variableListJToken["LocalVariableList"] as JArray;
            if (localGroupListJArray != null && localGroupListJArray.Count > 0)
            {
                // Example: one local group named L with one variable gives <LOCAL><GROUP
                // name="L"><channel .../></GROUP></LOCAL>, placed after any GLOBLE element.
                XmlNode localGroupListNode = doc.CreateElement("LOCAL");
                List<XmlNode> localGroupNodeList = this.LocalGroupXmlWriter.ToNode(doc, localGroupListNode, localGroupListJArray);

                if (localGroupNodeList != null && localGroupNodeList.Count > 0)
                {
                    foreach (XmlNode groupNode in localGroupNodeList)
                    {
                        localGroupListNode.AppendChild(groupNode);
                    }
                }
                // LOCAL is appended after GLOBLE, so the global section always comes first when
                // both are present.
                variableListNode.AppendChild(localGroupListNode);
            }
            log.Debug("转化完成");
            return variableListNode;
        }
    }
}
