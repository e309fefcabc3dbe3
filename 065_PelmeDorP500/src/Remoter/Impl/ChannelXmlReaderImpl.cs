/*
 * Converts channel elements into JSON channel views and nests their variables. The mode, type and
 * slot attributes become DataType, ChannelType and OrderNumber. Every child element is passed to
 * the injected RemoteChannelVariableXmlReader to form VariableList. The class sits between the
 * module reader that calls it and the variable reader it calls.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;
using TorvoLin;

namespace PelmeDor.P500.Remoter.Impl
{
    [AppService(Names = new string[] { "RemoteChannelXmlReader" }, Types = new Type[] { typeof(IChannelXmlReader) })]
    public class ChannelXmlReaderImpl : IChannelXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("RemoteChannelVariableXmlReader")]
        public IChannelVariableXmlReader VariableXmlReader = null;

        // Returns null rather than an empty array when no channel view was produced.
        public JArray ToView(XmlNodeList channelNodeList)
        {
            JArray channelList = new JArray();
            foreach (XmlNode node in channelNodeList)
            {
                JToken channel = ToView(node);
                if (channel != null)
                    channelList.Add(channel);
            }
            if (channelList.Count > 0)
                return channelList;
            else
                return null;
        }

        public JToken ToView(XmlNode param)
        {
            // 转化通道节点
            log.Debug("将通道节点转化为通道视图...");
            // 获取数据类型
            JToken channel = new JObject();
            string dataType = null;
            XmlAttribute dataTypeAttribute = param.Attributes["mode"];
            if (dataTypeAttribute != null)
            {
                dataType = dataTypeAttribute.Value;
            }
            else
            {
                log.Warn("无法获取通道节点的mode属性");
            }
            channel["DataType"] = dataType;

            string channelType = null;
            XmlAttribute channelTypeAttribute = param.Attributes["type"];
            if (channelTypeAttribute != null)
            {
                channelType = channelTypeAttribute.Value;
            }
            else
            {
                log.Warn("无法获取通道节点的type属性");
            }
            channel["ChannelType"] = channelType;

            // 获取通道的顺序
            int orderNumber = 0;
            // slot="3" gives OrderNumber 3, and a missing or empty slot gives 0 with a warning.
            // Non-numeric text makes int.Parse throw out of this method, unlike the variable
            // reader, which catches it.
            XmlAttribute orderNumberAttribute = param.Attributes["slot"];
            if (orderNumberAttribute != null)
            {
                string orderNumberString = orderNumberAttribute.Value;
                if (orderNumberString != null && orderNumberString.Length > 0)
                {
                    orderNumber = int.Parse(orderNumberString);
                }
                else
                {
                    log.Warn("无法获取通道节点的slot属性的值字符串");
                }
            }
            else
            {
                log.Warn("无法获取通道节点的slot属性");
            }
            channel["OrderNumber"] = orderNumber;

            // 获取通道变量列表
            XmlNodeList xmlNodeList = param.SelectNodes("*");
            if (xmlNodeList != null && xmlNodeList.Count > 0)
            {
                JArray channelVariableList = VariableXmlReader.ToView(xmlNodeList);
                // VariableList is omitted when no variable views come back.
                if (channelVariableList != null && channelVariableList.Count > 0)
                {
                    channel["VariableList"] = channelVariableList;
                }
            }
            log.Debug("转化完成");

            return channel;
        }
    }
}
