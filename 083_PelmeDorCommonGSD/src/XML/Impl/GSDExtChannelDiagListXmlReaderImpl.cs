/*
 * Turns a list element into a JSON object that holds up to two arrays. The direct
 * ExtChannelDiagItem children go through the first injected item reader, and the
 * ProfileExtChannelDiagItem children go through the second. An array key is written only when its
 * reader returns a non-empty array, so a list with neither kind of child yields an empty object
 * rather than null.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDExtChannelDiagListXmlReader", Type = typeof(IGSDExtChannelDiagListXmlReader))]
    public class GSDExtChannelDiagListXmlReaderImpl : IGSDExtChannelDiagListXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Filled in by AppResource injection by name. It must be set before ToView runs, because
        /// ToView calls it without a null check.
        /// </summary>
        [AppResource("GSDExtChannelDiagItemXmlReader")]
        public IGSDExtChannelDiagItemXmlReader ExtChannelDiagItemXmlReader;

        [AppResource("GSDProfileExtChannelDiagItemXmlReader")]
        public IGSDProfileExtChannelDiagItemXmlReader ProfileExtChannelDiagItemXmlReader;

        public JToken ToView(XmlNode listNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将扩展通道诊断列表节点转化为扩展通道诊断列表视图...");
            JToken result = new JObject();

            // The gsd prefix must be registered in namespaceManager, since XPath with an unmapped
            // prefix throws. The relative path matches direct children only, not deeper
            // descendants.
            XmlNodeList itemNodeList = listNode.SelectNodes("gsd:ExtChannelDiagItem", namespaceManager);
            if (itemNodeList != null && itemNodeList.Count > 0)
            {
                JArray itemViewList = ExtChannelDiagItemXmlReader.ToView(itemNodeList, namespaceManager);
                if (itemViewList != null && itemViewList.Count > 0)
                {
                    result["ExtChannelDiagItemList"] = itemViewList;
                }
            }

            // The variable is reused for the second child kind. This search runs whatever the
            // first one found, so an element holding both kinds fills both keys.
            itemNodeList = listNode.SelectNodes("gsd:ProfileExtChannelDiagItem", namespaceManager);
            if (itemNodeList != null && itemNodeList.Count > 0)
            {
                JArray itemViewList = ProfileExtChannelDiagItemXmlReader.ToView(itemNodeList, namespaceManager);
                if (itemViewList != null && itemViewList.Count > 0)
                {
                    result["ProfileExtChannelDiagItemList"] = itemViewList;
                }
            }

            log.Debug("转化完成");
            return result;
        }
    }
}
