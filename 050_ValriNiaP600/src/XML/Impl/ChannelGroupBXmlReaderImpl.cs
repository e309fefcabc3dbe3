/*
 * Converts B-type channel-group XML elements into JSON views. It handles node lists the same way
 * as the A-type reader but keeps a smaller set of fields. Each group stores its slot and type
 * attributes as raw strings. Its channels are built by the injected channel reader from the
 * group's channel attribute rather than from child elements.
 */
using Mimevan.Tools.Bus.Local;
using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;

namespace ValriNia.P600.XML.Impl
{
    /// <summary>
    /// B型接口模块通道分组解析实现类。
    /// </summary>
    [AppService(Name = "ChannelGroupBXmlReader", Type = typeof(IChannelGroupBXmlReader))]
    public class ChannelGroupBXmlReaderImpl : IChannelGroupBXmlReader
    {
        #region 变量

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 解析B型接口模块通道。
        /// </summary>
        [AppResource("ChannelBXmlReader")]
        public IChannelBXmlReader ChannelReader;

        #endregion

        #region 操作

        /// <summary>
        /// 将通道分组节点列表转化为通道分组视图列表。
        /// </summary>
        /// <param name="groupNodeList">通道分组节点列表。</param>
        /// <returns>通道分组视图列表。</returns>
        public JArray ToView(XmlNodeList groupNodeList)
        {
            log.Debug("将通道分组节点列表转化为通道分组视图列表...");

            JArray groupJArray = null;

            if (groupNodeList != null)
            {
                if (groupNodeList.Count >= 1)
                {
                    groupJArray = new JArray();

                    foreach (XmlNode groupNode in groupNodeList)
                    {
                        JToken groupJToken = ToView(groupNode);
                        if (groupJToken != null)
                        {
                            groupJArray.Add(groupJToken);
                        }
                    }
                }
            }

            log.Debug("转化完成");

            // A null node list, an empty one, or one that produced no groups yields null, never an
            // empty array.
            if (groupJArray != null && groupJArray.Count > 0)
            {
                return groupJArray;
            }
            return null;
        }

        /// <summary>
        /// 将通道分组节点转化为通道分组视图。
        /// </summary>
        /// <param name="groupNode">通道分组节点。</param>
        /// <returns>通道分组视图。</returns>
        public JToken ToView(XmlNode groupNode)
        {
            log.Debug("将通道分组节点转化为通道分组视图...");

            JToken groupJToken = new JObject();

            // 1. 添加分组位置名。
            //<tr><td colspan="2">Position Name</td></tr>
            string positionName = null;
            XmlAttribute slotAttr = groupNode.Attributes["slot"];
            if (slotAttr != null)
            {
                // Unlike the A-type reader, slot is kept as text under PositionName and is not
                // parsed, so no number check or fallback to 0 applies.
                positionName = slotAttr.Value;
            }
            groupJToken["PositionName"] = positionName;

            // 2. 添加分组类型名。
            //<tr><td colspan="2">Module Type Name</td></tr>
            string moduleTypeName = null;
            XmlAttribute typeAttr = groupNode.Attributes["type"];
            if (typeAttr != null)
            {
                // Here the type attribute fills ModuleTypeName, whereas the A-type reader stores
                // it as ModuleType.
                moduleTypeName = typeAttr.Value;
            }
            groupJToken["ModuleTypeName"] = moduleTypeName;

            // 3.添加通道列表视图。
            //<tr><td colspan="2">Channel List</td></tr>
            XmlAttribute channelAttr = groupNode.Attributes["channel"];
            if (channelAttr != null)
            {
                // The whole channel attribute is passed to the reader. Without that attribute, or
                // when the reader returns null or an empty array, ChannelList is left out.
                JArray channelJArray = ChannelReader.ToView(channelAttr);
                if (channelJArray != null && channelJArray.Count > 0)
                {
                    groupJToken["ChannelList"] = channelJArray;
                }
            }

            log.Debug("转化完成");

            return groupJToken;
        }
        #endregion
    }
}
