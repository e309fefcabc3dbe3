/*
 * Builds a JSON object for a list element of process-alarm entries. Direct
 * ExtChannelProcessAlarmItem children go to one injected reader, and
 * ProfileExtChannelProcessAlarmItem children go to another. Each reader returns null when there is
 * nothing to convert, and the matching key is set only for a non-empty array. The result is never
 * null: a list with no matching children becomes {}.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDExtChannelProcessAlarmListXmlReader", Type = typeof(IGSDExtChannelProcessAlarmListXmlReader))]
    public class GSDExtChannelProcessAlarmListXmlReaderImpl : IGSDExtChannelProcessAlarmListXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("GSDExtChannelProcessAlarmItemXmlReader")]
        public IGSDExtChannelProcessAlarmItemXmlReader ExtChannelProcessAlarmItemXmlReader;

        [AppResource("GSDProfileExtChannelProcessAlarmItemXmlReader")]
        public IGSDProfileExtChannelProcessAlarmItemXmlReader ProfileExtChannelProcessAlarmItemXmlReader;

        public JToken ToView(XmlNode listNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将扩展通道处理警报列表节点转化为扩展通道处理警报列表视图...");
            JToken result = new JObject();

            // gsd must be registered on namespaceManager. Only direct children match, in document
            // order, and the item readers keep that order in the array they return.
            XmlNodeList itemNodeList = listNode.SelectNodes("gsd:ExtChannelProcessAlarmItem", namespaceManager);
            if (itemNodeList != null && itemNodeList.Count > 0)
            {
                JArray itemViewList = ExtChannelProcessAlarmItemXmlReader.ToView(itemNodeList, namespaceManager);
                if (itemViewList != null && itemViewList.Count > 0)
                {
                    result["ExtChannelProcessAlarmItemList"] = itemViewList;
                }
            }

            // Runs regardless of the first search's result, so an element holding both kinds fills
            // both ExtChannelProcessAlarmItemList and ProfileExtChannelProcessAlarmItemList.
            itemNodeList = listNode.SelectNodes("gsd:ProfileExtChannelProcessAlarmItem", namespaceManager);
            if (itemNodeList != null && itemNodeList.Count > 0)
            {
                JArray itemViewList = ProfileExtChannelProcessAlarmItemXmlReader.ToView(itemNodeList, namespaceManager);
                if (itemViewList != null && itemViewList.Count > 0)
                {
                    result["ProfileExtChannelProcessAlarmItemList"] = itemViewList;
                }
            }

            log.Debug("转化完成");
            return result;
        }
    }
}
