/*
 * Converts channel XML elements into JSON channel views whose DataType, ChannelType, OrderNumber
 * and Name come from the mode, type, slot and name attributes. The list overload walks the node
 * list and calls the single-node overload for each node, keeping the non-null results in document
 * order. Missing attributes become null fields. A missing or unparsable slot becomes 0, and a
 * missing name is built from the slot number. The list overload returns null rather than an empty
 * array when nothing was converted.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Xml;
using NLog;
using System;

namespace ValriNia.P600.XML.Impl
{
    [AppService(Name = "ChannelAXmlReader", Type = typeof(IChannelAXmlReader))]
    public class ChannelAXmlReaderImpl : IChannelAXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /**
         * 将通道节点列表转化为通道视图列表
         */
        public JArray ToView(XmlNodeList channelNodeList)
        {
            log.Debug("将通道节点列表转化为通道视图列表...");
            JArray channelJArray = null;
            if (channelNodeList != null)
            {
                if (channelNodeList.Count >= 1)
                {
                    channelJArray = new JArray();
                    JToken channelJToken;
                    foreach (XmlNode channelNode in channelNodeList)
                    {
                        channelJToken = this.ToView(channelNode);
                        if (channelJToken != null)
                        {
                            channelJArray.Add(channelJToken);
                        }
                    }
                }
            }
            log.Debug("转化完成");
            // A null list, an empty list, or a list that yields no views all end here as null, so
            // callers must test for null rather than for an empty array.
            if (channelJArray != null && channelJArray.Count > 0)
            {
                return channelJArray;
            }
            else
            {
                return null;
            }
           
        }


        /**
         * 将通道节点转化为通道视图
         */
        public JToken ToView(XmlNode channelNode)
        {
            log.Debug("将通道节点转化为通道视图...");
            JToken channelJToken = new JObject();
            //获取数据类型
            String dataType = null;
            // Attributes is indexed on channelNode directly, so the single-node overload needs a
            // real element; each attribute lookup below follows the same pattern.
            XmlAttribute modeAttr = channelNode.Attributes["mode"];
            if (modeAttr != null)
            {
                dataType = modeAttr.Value;
            }
            // Stored even when null, so the DataType key is present in every view.
            channelJToken["DataType"] = dataType;
            //获取通道类型
            String channelType = null;
            XmlAttribute typeAttr = channelNode.Attributes["type"];
            if (typeAttr != null)
            {
                channelType = typeAttr.Value;
            }
            channelJToken["ChannelType"] = channelType;
            //获取编号
            int orderNumber = 0;
            XmlAttribute slotAttr = channelNode.Attributes["slot"];
            if (slotAttr != null)
            {
                String value = slotAttr.Value;
                // An empty slot is not parsed and leaves the number at 0.
                if (value != null && value.Length > 0)
                {
                    // A non-numeric or out-of-range slot such as "A1" throws inside int.Parse; the
                    // error is logged, the number stays 0, and conversion of the channel
                    // continues.
                    try
                    {
                        orderNumber = int.Parse(value);
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "无法将字符串转化为数字");
                    }
                }
            }
            channelJToken["OrderNumber"] = orderNumber;

            //获取通道名称
            string name = null;
            XmlAttribute nameAttr = channelNode.Attributes["name"];
            if (nameAttr != null)
            {
                name = nameAttr.Value;
            } else
            {
                // Fallback name from the slot number: slot "3" with no name gives "CH3", and a
                // missing or unparsable slot gives "CH0".
                name = "CH" + orderNumber.ToString();
            }
            channelJToken["Name"] = name;
            log.Debug("转化完成");
            return channelJToken;
        }
    }
}
