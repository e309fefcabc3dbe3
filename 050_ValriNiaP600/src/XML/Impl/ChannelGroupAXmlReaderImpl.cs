/*
 * Converts A-type interface-module channel-group XML elements into JSON views. The list overload
 * calls the single-node overload for each node and gathers the results. The single-node overload
 * copies the element name and the type and name attributes, parses the DO, DI, AO, AI and slot
 * attributes as integers, and passes the child channel elements to the injected channel reader. A
 * group gets a ChannelList only when that reader produces at least one entry.
 */
using Mimevan.Tools.Bus.Local;
using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using NLog;

namespace ValriNia.P600.XML.Impl
{
    /// <summary>
    /// A型接口模块通道分组解析实现类。
    /// </summary>
    [AppService(Name = "ChannelGroupAXmlReader", Type = typeof(IChannelGroupAXmlReader))]
    public class ChannelGroupAXmlReaderImpl : IChannelGroupAXmlReader
    {
        #region 变量

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 解析A型接口模块通道。
        /// </summary>
        [AppResource("ChannelAXmlReader")]
        public IChannelAXmlReader ChannelReader;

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
                        // Groups are added in document order. The single-node overload always
                        // returns a new object, so each node yields exactly one entry.
                        JToken groupJToken = ToView(groupNode);
                        if (groupJToken != null)
                        {
                            groupJArray.Add(groupJToken);
                        }
                    }
                }
            }

            log.Debug("转化完成");

            // A null node list, an empty one, or one that produced no groups all return null
            // rather than an empty array.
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

            // groupNode must be non-null, because its Name and Attributes are read directly for
            // every field.
            JToken groupJToken = new JObject();

            // 1. 添加分组类型。
            //<tr><td colspan="2">Group Type</td></tr>
            string groupCategory = groupNode.Name;
            // Category is the element's own tag name, so the group kind is set by whichever
            // elements the caller selected.
            groupJToken["Category"] = groupCategory;

            // 2. 添加分组类型码。
            //<tr><td colspan="2">Module Type</td></tr>
            string groupTypeCode = null;
            XmlAttribute typeAttr = groupNode.Attributes["type"];
            if (typeAttr != null)
            {
                groupTypeCode = typeAttr.Value;
            }
            // ModuleType comes from the type attribute and ModuleTypeName from the name attribute.
            // A missing attribute still writes the key, with a null value.
            groupJToken["ModuleType"] = groupTypeCode;

            // 3. 添加分组类型名。
            //<tr><td colspan="2">Module Name</td></tr>
            string groupTypeName = null;
            XmlAttribute nameAttr = groupNode.Attributes["name"];
            if (nameAttr != null)
            {
                groupTypeName = nameAttr.Value;
            }
            groupJToken["ModuleTypeName"] = groupTypeName;

            // 4. 添加分组DO通道数。
            //<tr><td colspan="2">DO Count</td></tr>
            int doCount = 0;
            XmlAttribute doAttr = groupNode.Attributes["DO"];
            if (doAttr != null)
            {
                string doText = doAttr.Value;
                if (doText != null && doText.Length > 0)
                {
                    try
                    {
                        // Each count follows the same rule. A missing or empty attribute gives 0
                        // without logging. Text that int.Parse rejects, such as "4x" or
                        // "99999999999" (too large for Int32), is logged and also gives 0. " 8 "
                        // parses to 8, because surrounding whitespace is allowed.
                        doCount = int.Parse(doText);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法将字符串转化为数字");
                    }
                }
            }
            groupJToken["DOCount"] = doCount;

            // 5. 添加分组DI通道数。
            //<tr><td colspan="2">DI Count</td></tr>
            int diCount = 0;
            XmlAttribute diAttr = groupNode.Attributes["DI"];
            if (diAttr != null)
            {
                string diText = diAttr.Value;
                if (diText != null && diText.Length > 0)
                {
                    try
                    {
                        diCount = int.Parse(diText);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法将字符串转化为数字");
                    }
                }
            }
            groupJToken["DICount"] = diCount;


            // 6. 添加分组AO通道数。
            //<tr><td colspan="2">AO Count</td></tr>
            int aoCount = 0;
            XmlAttribute aoAttr = groupNode.Attributes["AO"];
            if (aoAttr != null)
            {
                string aoText = aoAttr.Value;
                if (aoText != null && aoText.Length > 0)
                {
                    try
                    {
                        aoCount = int.Parse(aoText);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法将字符串转化为数字");
                    }
                }
            }
            groupJToken["AOCount"] = aoCount;

            // 7. 添加分组AI通道数。
            //<tr><td colspan="2">AI Count</td></tr>
            int aiCount = 0;
            XmlAttribute aiAttr = groupNode.Attributes["AI"];
            if (aiAttr != null)
            {
                string aiText = aiAttr.Value;
                if (aiText != null && aiText.Length > 0)
                {
                    try
                    {
                        aiCount = int.Parse(aiText);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法将字符串转化为数字");
                    }
                }
            }
            groupJToken["AICount"] = aiCount;

            // 8. 添加分组槽位。
            //<tr><td colspan="2">Slot</td></tr>
            int orderNumber = 0;
            XmlAttribute slotAttr = groupNode.Attributes["slot"];
            if (slotAttr != null)
            {
                string slotText = slotAttr.Value;
                if (slotText != null && slotText.Length > 0)
                {
                    try
                    {
                        // slot is parsed into OrderNumber with the same fallback, so an unparsable
                        // or missing slot reads as slot 0.
                        orderNumber = int.Parse(slotText);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法将字符串转化为数字");
                    }
                }
            }
            groupJToken["OrderNumber"] = orderNumber;

            // SelectNodes("channel") matches only direct child elements named channel, not deeper
            // descendants. When there are none, the reader is not called and ChannelList is left
            // out.
            XmlNodeList channelNodeList = groupNode.SelectNodes("channel");
            if (channelNodeList != null && channelNodeList.Count > 0)
            {
                JArray channelJArray = ChannelReader.ToView(channelNodeList);
                if (channelJArray != null && channelJArray.Count > 0)
                {
                    // ChannelList is added only when the reader returns a non-empty array, so a
                    // missing key means the group has no channel views.
                    groupJToken["ChannelList"] = channelJArray;
                }
            }

            log.Debug("转化完成");

            return groupJToken;
        }
        #endregion
    }
}
