/*
 * Writes channel JSON views back into channel XML elements, the reverse of ChannelXmlReaderImpl.
 * ChannelGroupXmlWriterImpl passes in a module's ChannelList and appends the returned nodes. Each
 * channel's VariableList goes on to the injected variable writer, and its nodes are appended under
 * the channel element.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.P500.XML.Impl
{
    [AppService(Name = "ChannelXmlWriter", Type = typeof(IChannelXmlWriter))]
    public class ChannelXmlWriterImpl : IChannelXmlWriter
    {
        #region 日志
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        #endregion

        /// <summary>
        /// 通道变量写入器
        /// </summary>
        [AppResource("ChannelVariableXmlWriter")]
        public IChannelVariableXmlWriter VariableXmlWriter;
        /// <summary>
        /// 将通道视图列表转化为通道节点列表
        /// </summary>
        /// <param name="doc">Xml文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="channelJArray">通道视图列表</param>
        /// <returns>通道节点列表</returns>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray channelJArray)
        {
            log.Debug("将通道视图列表转化为通道节点列表...");
            List<XmlNode> ret = new List<XmlNode>();
            // channelJArray must not be null, and an empty result is returned as null.
            foreach (var token in channelJArray)
            {
                XmlNode node = ToNode(doc, parentNode, token);
                if (node != null)
                    ret.Add(node);
            }
            log.Debug("转化完成");
            if (ret.Count > 0)
                return ret;
            return null;
        }

        /// <summary>
        /// 将通道视图转化为通道节点
        /// </summary>
        /// <param name="doc">Xml文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="channelJToken">通道视图</param>
        /// <returns>通道节点</returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken channelJToken)
        {
            log.Debug("将通道视图转化为通道节点...");
            // The tag is fixed as channel, the name ChannelGroupXmlReaderImpl selects when
            // reading, so written channels are found again.
            XmlNode ret = doc.CreateElement("channel");
            var name = channelJToken.Value<string>("Name");
            XmlAttribute nameAttr = doc.CreateAttribute("name");
            nameAttr.Value = name;
            ret.Attributes.Append(nameAttr);
            var dataType = channelJToken.Value<string>("DataType");
            XmlAttribute dataTypeAttr = doc.CreateAttribute("mode");
            dataTypeAttr.Value = dataType;
            ret.Attributes.Append(dataTypeAttr);
            var chrlType = channelJToken.Value<string>("ChannelType");
            XmlAttribute typeAttr = doc.CreateAttribute("type");
            typeAttr.Value = chrlType;
            ret.Attributes.Append(typeAttr);
            // OPC is written as "1" or "0". OrderNumber is read as a string, so 5 becomes
            // slot="5".
            bool opc = channelJToken.Value<bool>("OPC");
            XmlAttribute opcAttr = doc.CreateAttribute("opc");
            opcAttr.Value = opc ? "1" : "0";
            ret.Attributes.Append(opcAttr);
            var orderNumber = channelJToken.Value<string>("OrderNumber");
            XmlAttribute orderNumberAttr = doc.CreateAttribute("slot");
            orderNumberAttr.Value = orderNumber;
            ret.Attributes.Append(orderNumberAttr);
            var variableList = channelJToken["VariableList"] as JArray;
            if (variableList != null && variableList.Count > 0)
            {
                // The channel element is passed as the parent. A variable view the writer drops,
                // for missing TabName, Name or DataType, simply adds no child.
                var variableNodeList = VariableXmlWriter.ToNode(doc, ret, variableList);
                if (variableNodeList != null && variableNodeList.Count > 0)
                {
                    foreach (var node in variableNodeList)
                    {
                        ret.AppendChild(node);
                    }
                }
            }
            log.Debug("转化完成");
            return ret;
        }
    }
}
