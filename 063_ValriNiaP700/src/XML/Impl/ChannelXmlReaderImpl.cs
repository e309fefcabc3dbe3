/*
 * Converts channel elements of a configuration XML document into JSON objects. mode, type, filter,
 * lower and upper are copied as strings, opc becomes a boolean, and slot becomes an integer
 * OrderNumber. A missing name is replaced by "CH" plus that number. The list overload gathers the
 * results into a JArray.
 */
#region Std. using
using System;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
#endregion

namespace ValriNia.P700.XML.Impl
{
    /// <summary>
    /// 通道配置文件读取服务类。
    /// </summary>
    [AppServiceAttribute(
       Names = new string[] { "ChannelXmlReader" },
       Types = new Type[] { typeof(IChannelXmlReader) }
       )]
    public class ChannelXmlReaderImpl: IChannelXmlReader
    {
        /// <summary>
        /// 根据通道节点列表生成通道参数。
        /// </summary>
        /// <param name="channelNodeList">通道节点列表</param>
        /// <returns></returns>
        public JArray ToView(XmlNodeList channelNodeList)
        {
            // An empty node list gives null, not an empty JArray. The module reader calls this
            // only with a non-empty list.
            JArray param = new JArray();
            foreach (XmlNode node in channelNodeList)
            {
                JToken p = ToView(node);
                if (p != null)
                {
                    param.Add(p);
                }
            }
            if (param.Count > 0)
            {
                return param;
            }

            return null;
        }

        /// <summary>
        /// 根据通道节点生成通道参数。
        /// </summary>
        /// <param name="channelNode">通道节点</param>
        /// <returns></returns>
        public JToken ToView(XmlNode channelNode)
        {
            //当前返回结果
            JToken param = new JObject();

            //数据类型
            XmlAttribute valueAttribute = channelNode.Attributes["mode"];
            if (valueAttribute != null)
            {
                param["DataType"] = valueAttribute.Value;
            }

            //通道类型
            valueAttribute = channelNode.Attributes["type"];
            if (valueAttribute != null)
            {
                param["ChannelType"] = valueAttribute.Value;
            }

            //波形滤波
            valueAttribute = channelNode.Attributes["filter"];
            if (valueAttribute != null)
            {
                param["WaveFilter"] = valueAttribute.Value;
            }

            //模拟量下限值
            valueAttribute = channelNode.Attributes["lower"];
            if (valueAttribute != null)
            {
                // Limits stay as strings; no numeric check is made here.
                param["LowerLimit"] = valueAttribute.Value;
            }

            //模拟量上限值
            valueAttribute = channelNode.Attributes["upper"];
            if (valueAttribute != null)
            {
                param["UpperLimit"] = valueAttribute.Value;
            }

            //光唤醒
            valueAttribute = channelNode.Attributes["opc"];
            if (valueAttribute != null)
            {
                string OPCStr = valueAttribute.Value;
                if (OPCStr != null && OPCStr.Length > 0)
                {
                    // Only the exact text "1" counts as true; "0", "true" or " 1" all give false.
                    // A missing or empty opc leaves the key out.
                    param["OPC"] = (OPCStr == "1");
                }
            }

            //对应板卡上采样通道的顺序号(默认值：0 板卡顺序号范围：1...63)
            int orderNumber = 0;
            // The slot must be read before the name, because the default name uses orderNumber.
            // Without a usable slot it stays 0.
            valueAttribute = channelNode.Attributes["slot"];
            if (valueAttribute != null)
            {
                string orderNumberStr = valueAttribute.Value;
                if (orderNumberStr != null && orderNumberStr.Length > 0)
                {
                    orderNumber = Int32.Parse(orderNumberStr);
                    param["OrderNumber"] = orderNumber;
                }
            }

            //通道的名称(如果没有设置，则通道的名字等于"CH"+板卡的顺序号)
            valueAttribute = channelNode.Attributes["name"];
            if (valueAttribute != null)
            {
                // A name attribute that is present but empty is kept as an empty string rather
                // than replaced.
                param["Name"] = valueAttribute.Value;
            }
            else
            {
                // Example: no name with slot="5" gives "CH5", and no name with no slot gives
                // "CH0".
                param["Name"] = "CH" + orderNumber.ToString();
            }

            return param;
        }
    }
}
