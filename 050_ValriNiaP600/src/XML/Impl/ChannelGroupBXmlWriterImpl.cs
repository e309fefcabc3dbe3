/*
 * Turns module-group views into io elements. The list overload calls the single-view overload for
 * each entry and collects the elements. The single-view overload writes slot and type attributes
 * from PositionName and ModuleTypeName and hands ChannelList to the injected ChannelWriter for the
 * channel attribute. The elements are created on doc but not appended; LOCXmlWriterImpl attaches
 * them under io_module. A null or empty input list gives null rather than an empty list.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Collections.Generic;
using System.Xml;

namespace ValriNia.P600.XML.Impl
{
    /**
     * 通道分组B的XML写工具实现
     */
    [AppService(Name = "ChannelGroupBXmlWriter", Type = typeof(IChannelGroupBXmlWriter))]
    public class ChannelGroupBXmlWriterImpl : IChannelGroupBXmlWriter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Must be assigned before ToNode handles a group whose ChannelList is non-empty.
        /// </summary>
        [AppResource("ChannelBXmlWriter")]
        public IChannelBXmlWriter ChannelWriter;

        /**
         * 将通道分组视图转化为通道分组节点列表
         */
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray groupJArray)
        {
            log.Debug("将通道分组视图列表转化为通道分组节点列表...");
            List<XmlNode> groupNodeArray = null;
            if (groupJArray != null)
            {
                if(groupJArray.Count >= 1)
                {
                    groupNodeArray = new List<XmlNode>();
                    XmlNode groupNode;
                    foreach (JToken groupJToken in groupJArray)
                    {
                        // Each io element comes back detached and is only collected here, in the
                        // order of groupJArray.
                        groupNode = this.ToNode(doc, parentNode, groupJToken);
                        if (groupNode != null)
                        {
                            groupNodeArray.Add(groupNode);
                        }
                    }
                }
            }
            log.Debug("转化完成");
            // Null stands for nothing converted, so callers check for null.
            if (groupNodeArray != null && groupNodeArray.Count > 0)
            {
                return groupNodeArray;
            }
            else
            {
                return null;
            }
        }

        /**
         * 将通道分组视图转化为通道分组节点
         */
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken groupJToken)
        {
            log.Debug("将通道分组视图转化为通道分组节点...");
            XmlNode groupNode = doc.CreateElement("io");

            // The slot and type attributes are added whether or not the view holds PositionName
            // and ModuleTypeName.
            string positionName = groupJToken.Value<string>("PositionName");
            XmlAttribute slotAttr = doc.CreateAttribute("slot");
            slotAttr.Value = positionName;
            groupNode.Attributes.Append(slotAttr);

            string typeName = groupJToken.Value<string>("ModuleTypeName");
            XmlAttribute typeAttr = doc.CreateAttribute("type");
            typeAttr.Value = typeName;
            groupNode.Attributes.Append(typeAttr);

            
            // The as cast makes a missing or non-array ChannelList skip the channel attribute
            // instead of throwing.
            JArray channelJArray = groupJToken["ChannelList"] as JArray;
            if (channelJArray != null && channelJArray.Count > 0)
            {
                // The writer returns null when every ChannelType is empty, and the io element then
                // has no channel attribute.
                XmlAttribute channelAttr = this.ChannelWriter.ToNode(doc, groupNode, channelJArray);
                if (channelAttr != null)
                {
                    groupNode.Attributes.Append(channelAttr);
                }
            }

            log.Debug("转化完成");
            return groupNode;
        }
    }
}
