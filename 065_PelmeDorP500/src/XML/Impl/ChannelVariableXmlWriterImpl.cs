/*
 * Turns channel variable JSON views back into XML elements for ChannelXmlWriterImpl, which appends
 * them under a channel element. Each view with a TabName, Name and DataType becomes an element
 * with name, mode, type, opc and slot attributes. Views lacking any of those three are dropped.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.P500.XML.Impl
{
    [AppService(Name = "ChannelVariableXmlWriter", Type = typeof(IChannelVariableXmlWriter))]
    public class ChannelVariableXmlWriterImpl : IChannelVariableXmlWriter
    {
        #region 日志
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        #endregion

        /// <summary>
        /// 将通道变量视图列表转化为通道变量节点列表
        /// </summary>
        /// <param name="doc">Xml文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="variableJArray">通道变量视图列表</param>
        /// <returns>通道变量节点列表</returns>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray variableJArray)
        {
            log.Debug("将通道变量视图列表转化为通道变量节点列表...");
            List<XmlNode> ret = null;
            // A null document, a null array or an empty array gives null. Skipped views are left
            // out of the list, so it can be shorter than the array.
            if (doc != null && variableJArray != null && variableJArray.Count > 0)
            {
                ret = new List<XmlNode>();
                foreach (JToken token in variableJArray)
                {
                    var node = ToNode(doc, parentNode, token);
                    if (node != null)
                        ret.Add(node);
                }
            }
            log.Debug("转化完成");
            if (ret != null && ret.Count > 0)
                return ret;
            return null;
        }

        /// <summary>
        /// 将通道变量视图转化为通道变量节点
        /// </summary>
        /// <param name="doc">Xml文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="variableJToken">通道变量视图</param>
        /// <returns>通道变量节点</returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken variableJToken)
        {
            log.Debug("将通道变量视图转化为通道变量节点...");
            XmlNode ret = null;
            if (doc != null && variableJToken != null)
            {
                // TabName, Name and DataType are required. If any of them is null or empty the
                // method returns null, and the variable is left out of the output without a log
                // entry.
                var tabName = variableJToken.Value<string>("TabName");
                if (string.IsNullOrEmpty(tabName))
                    return ret;
                var name = variableJToken.Value<string>("Name");
                if (string.IsNullOrEmpty(name))
                    return ret;
                var dataType = variableJToken.Value<string>("DataType");
                if (string.IsNullOrEmpty(dataType))
                    return ret;
                var opc = variableJToken.Value<bool>("OPC");
                // An OrderNumber of 0 from the reader arrives here as the string "0", and a
                // missing one is also written as slot="0".
                var orderNumber = variableJToken.Value<string>("OrderNumber");
                if (string.IsNullOrEmpty(orderNumber))
                    orderNumber = "0";
                ret = doc.CreateElement(tabName);
                XmlAttribute nameAttr = doc.CreateAttribute("name");
                nameAttr.Value = name;
                ret.Attributes.Append(nameAttr);
                XmlAttribute dataTypeAttr = doc.CreateAttribute("mode");
                dataTypeAttr.Value = dataType;
                ret.Attributes.Append(dataTypeAttr);
                // The type attribute is always written as "0", whatever the view holds; views from
                // ChannelVariableXmlReaderImpl carry no type value.
                XmlAttribute typeAttr = doc.CreateAttribute("type");
                typeAttr.Value = "0";
                ret.Attributes.Append(typeAttr);
                XmlAttribute opcAttr = doc.CreateAttribute("opc");
                // OPC true becomes "1" and false becomes "0", matching the reader, which turns
                // only "1" into true.
                opcAttr.Value = opc ? "1" : "0";
                ret.Attributes.Append(opcAttr);
                XmlAttribute orderNumberAttr = doc.CreateAttribute("slot");
                orderNumberAttr.Value = orderNumber;
                ret.Attributes.Append(orderNumberAttr);
            }
            log.Debug("转化完成");
            return ret;
        }
    }
}
