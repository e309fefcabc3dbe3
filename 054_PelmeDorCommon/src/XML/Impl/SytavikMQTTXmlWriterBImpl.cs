/*
 * Builds a detached "MQTT" element from the top-level JSON view. It sets enable="true", appends
 * the protocol writer's node, and then appends the nodes for HistoryTopicList, SystemTopicList and
 * NormalTopicList in that fixed order. Each list writer returns unattached nodes or null, so this
 * method does all the appending. The caller still has to attach the returned element to parentNode
 * or elsewhere.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "SytavikMQTTXmlWriterB", Type = typeof(ISytavikMQTTXmlWriterB))]
    public class SytavikMQTTXmlWriterBImpl : ISytavikMQTTXmlWriterB
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Resolved by resource name; each writer is called only when its part of the view is
        /// present.
        /// </summary>
        [AppResource("SytavikMQTTProtocolXmlWriterB")]
        public ISytavikMQTTProtocolXmlWriterB ProtocolXmlWriter;
        [AppResource("SytavikMQTTHistoryTopicXmlWriterB")]
        public ISytavikMQTTHistoryTopicXmlWriterB HistoryTopicXmlWriter;
        [AppResource("SytavikMQTTSystemTopicXmlWriterB")]
        public ISytavikMQTTSystemTopicXmlWriterB SystemTopicXmlWriter;
        [AppResource("SytavikMQTTNormalTopicXmlWriterB")]
        public ISytavikMQTTNormalTopicXmlWriterB NormalTopicXmlWriter;
        #region Implements ISytavikMQTTXmlWriterB
        /// <summary>
        /// param should be a JObject, since string indexing on a JArray throws; missing keys only
        /// skip their part.
        /// </summary>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param)
        {
            log.Debug("将瑞景MQTT视图转化为瑞景MQTT节点...");
            var node = doc.CreateElement("MQTT");
            var enableAttr = doc.CreateAttribute("enable");
            // enable is always "true" here, whatever the view contains; the reader does not read
            // it back.
            enableAttr.Value = "true";
            node.Attributes.Append(enableAttr);
            #region 协议
            // A missing Protocol key skips the protocol child. When present, it is always the
            // first child of MQTT.
            var protocolJToken = param["Protocol"];
            if (protocolJToken != null)
            {
                var childNode = ProtocolXmlWriter.ToNode(doc, node, protocolJToken);
                if (childNode != null)
                {
                    node.AppendChild(childNode);
                }
            }
            #endregion 协议
            #region 历史

            #region 数据列表
            // The "as" cast treats a non-array value like a missing list, so nothing is written
            // for it.
            var historyJArray = param["HistoryTopicList"] as JArray;
            if (historyJArray != null && historyJArray.Count > 0)
            {
                var nodeList = HistoryTopicXmlWriter.ToNode(doc, node, historyJArray);
                // The null check is required because the list writers return null rather than an
                // empty list.
                if (nodeList != null && nodeList.Count > 0)
                {
                    foreach (var childNode in nodeList)
                    {
                        node.AppendChild(childNode);
                    }
                }
            }
            #endregion 数据列表

            #endregion 历史
            #region 状态

            #region 数据列表
            // System topic nodes follow all history nodes, so a view with one of each gives the
            // order protocol, history, system, normal.
            var systemJArray = param["SystemTopicList"] as JArray;
            if (systemJArray != null && systemJArray.Count > 0)
            {
                var nodeList = SystemTopicXmlWriter.ToNode(doc, node, systemJArray);
                if (nodeList != null && nodeList.Count > 0)
                {
                    foreach (var childNode in nodeList)
                    {
                        node.AppendChild(childNode);
                    }
                }
            }
            #endregion 数据列表

            #endregion 状态
            #region 数据

            #region 数据列表
            // Normal topic nodes are appended last, after the system topics.
            var normalJArray = param["NormalTopicList"] as JArray;
            if (normalJArray != null && normalJArray.Count > 0)
            {
                var nodeList = NormalTopicXmlWriter.ToNode(doc, node, normalJArray);
                if (nodeList != null && nodeList.Count > 0)
                {
                    foreach (var childNode in nodeList)
                    {
                        node.AppendChild(childNode);
                    }
                }
            }
            #endregion 数据列表

            #endregion 数据
            log.Debug("转化完成");
            return node;
        }
        #endregion Implements ISytavikMQTTXmlWriterB
    }
}
