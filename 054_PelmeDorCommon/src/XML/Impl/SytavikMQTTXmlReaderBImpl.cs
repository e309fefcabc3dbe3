/*
 * Builds the top-level JSON view of an MQTT configuration element. It records MQTTTypeEnum.Sytavik
 * under MQTTType and gives the whole node to the protocol reader. It then selects the direct
 * record, system_data and norm_data children and passes each group to its own topic reader. The
 * results are stored under HistoryTopicList, SystemTopicList and NormalTopicList. A key is set
 * only when its group produces a non-empty array, so a missing key means no such children.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "SytavikMQTTXmlReaderB", Type = typeof(ISytavikMQTTXmlReaderB))]
    public class SytavikMQTTXmlReaderBImpl : ISytavikMQTTXmlReaderB
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Resolved by resource name. The protocol reader runs on every call, while each topic
        /// reader runs only when its child elements exist.
        /// </summary>
        [AppResource("SytavikMQTTProtocolXmlReaderB")]
        public ISytavikMQTTProtocolXmlReaderB ProtocolXmlReader;
        [AppResource("SytavikMQTTHistoryTopicXmlReaderB")]
        public ISytavikMQTTHistoryTopicXmlReaderB HistoryTopicXmlReader;
        [AppResource("SytavikMQTTSystemTopicXmlReaderB")]
        public ISytavikMQTTSystemTopicXmlReaderB SystemTopicXmlReader;
        [AppResource("SytavikMQTTNormalTopicXmlReaderB")]
        public ISytavikMQTTNormalTopicXmlReaderB NormalTopicXmlReader;
        public JToken ToView(XmlNode param)
        {
            log.Debug("将瑞景MQTT节点转化为瑞景MQTT视图...");
            var jToken = new JObject();
            jToken["MQTTType"] = MQTTTypeEnum.Sytavik;
            #region 协议
            // The protocol reader receives the MQTT node itself, not a child, so it locates its
            // own data; Protocol is omitted when it returns null.
            JToken protocolJToken = ProtocolXmlReader.ToView(param);
            if (protocolJToken != null)
            {
                jToken["Protocol"] = protocolJToken;
            }
            #endregion 协议
            #region 历史

            #region 数据列表
            // The relative XPath matches only direct children named record; nested ones are
            // ignored.
            var historyNodeList = param.SelectNodes("record");
            if (historyNodeList != null && historyNodeList.Count > 0)
            {
                var historyJArray = HistoryTopicXmlReader.ToView(historyNodeList);
                // The topic readers return null for empty results, so this check keeps empty
                // arrays out of the view.
                if (historyJArray != null && historyJArray.Count > 0)
                {
                    jToken["HistoryTopicList"] = historyJArray;
                }
            }
            #endregion 数据列表

            #endregion 历史
            #region 状态

            #region 数据列表
            // The system_data elements become SystemTopicList through the system topic reader.
            var systemNodeList = param.SelectNodes("system_data");
            if (systemNodeList != null && systemNodeList.Count > 0)
            {
                var systemJArray = SystemTopicXmlReader.ToView(systemNodeList);
                if (systemJArray != null && systemJArray.Count > 0)
                {
                    jToken["SystemTopicList"] = systemJArray;
                }
            }
            #endregion 数据列表

            #endregion 状态
            #region 数据

            #region 数据列表
            // The norm_data elements become NormalTopicList the same way.
            var normalNodeList = param.SelectNodes("norm_data");
            if (normalNodeList != null && normalNodeList.Count > 0)
            {
                var normalJArray = NormalTopicXmlReader.ToView(normalNodeList);
                if (normalJArray != null && normalJArray.Count > 0)
                {
                    jToken["NormalTopicList"] = normalJArray;
                }
            }
            #endregion 数据列表

            #endregion 数据
            log.Debug("转化完成");
            return jToken;
        }
    }
}
