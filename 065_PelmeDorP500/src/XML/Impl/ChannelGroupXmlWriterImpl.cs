/*
 * Rebuilds extension-module XML elements from the JSON views produced by
 * ChannelGroupXmlReaderImpl. Each view becomes an element named by its Category, with name, id,
 * DO, DI, AO, AI and type attributes. Its ChannelList goes to the injected channel writer, and the
 * channel elements that come back are appended under the module element. The nodes are created in
 * the given document but left unattached, so the caller decides where they go.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.P500.XML.Impl
{
    [AppService(Name = "ChannelGroupXmlWriter", Type = typeof(IChannelGroupXmlWriter))]
    public class ChannelGroupXmlWriterImpl : IChannelGroupXmlWriter
    {
        #region 日志
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        #endregion

        /// <summary>
        /// 通道写入器
        /// </summary>
        [AppResource("ChannelXmlWriter")]
        public IChannelXmlWriter ChannelWriter;
        /// <summary>
        /// 将扩展模块视图列表转化为扩展模块节点列表
        /// </summary>
        /// <param name="doc">Xml文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="moduleJArray">扩展模块视图列表</param>
        /// <returns>扩展模块节点列表</returns>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray moduleJArray)
        {
            log.Debug("将扩展模块视图列表转化为扩展模块节点列表...");
            List<XmlNode> ret = new List<XmlNode>();
            // moduleJArray must not be null. An empty array, or one whose items all yield no node,
            // returns null rather than an empty list.
            foreach (var token in moduleJArray)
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
        /// 将扩展模块视图转化为扩展模块节点
        /// </summary>
        /// <param name="doc">Xml文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="moduleJToken">扩展模块视图</param>
        /// <returns>扩展模块节点</returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken moduleJToken)
        {
            log.Debug("将扩展模块视图转化为扩展模块节点...");
            // Category becomes the element's tag, so it must hold a valid XML name.
            string tabName = moduleJToken.Value<string>("Category");
            XmlNode ret = doc.CreateElement(tabName);

            var moduleTypeName = moduleJToken.Value<string>("ModuleTypeName");
            XmlAttribute nameAttr = doc.CreateAttribute("name");
            nameAttr.Value = moduleTypeName;
            ret.Attributes.Append(nameAttr);

            // Numeric fields are read back as strings, so an OrderNumber of 3 in the view is
            // written as id="3". The attribute order written here is name, id, DO, DI, AO, AI,
            // type.
            var orderNumber = moduleJToken.Value<string>("OrderNumber");
            XmlAttribute idAttr = doc.CreateAttribute("id");
            idAttr.Value = orderNumber;
            ret.Attributes.Append(idAttr);

            var dOCount = moduleJToken.Value<string>("DOCount");
            XmlAttribute dOCountAttr = doc.CreateAttribute("DO");
            dOCountAttr.Value = dOCount;
            ret.Attributes.Append(dOCountAttr);

            var dICount = moduleJToken.Value<string>("DICount");
            XmlAttribute dICountAttr = doc.CreateAttribute("DI");
            dICountAttr.Value = dICount;
            ret.Attributes.Append(dICountAttr);

            var aOCount = moduleJToken.Value<string>("AOCount");
            XmlAttribute aOCountAttr = doc.CreateAttribute("AO");
            aOCountAttr.Value = aOCount;
            ret.Attributes.Append(aOCountAttr);

            var aICount = moduleJToken.Value<string>("AICount");
            XmlAttribute aICountAttr = doc.CreateAttribute("AI");
            aICountAttr.Value = aICount;
            ret.Attributes.Append(aICountAttr);

            var moduleType = moduleJToken.Value<string>("ModuleType");
            XmlAttribute typeAttr = doc.CreateAttribute("type");
            typeAttr.Value = moduleType;
            ret.Attributes.Append(typeAttr);

            // The module element is passed as the parent for its channels, and the returned
            // channel nodes are appended to it in list order. A missing or empty ChannelList
            // leaves the element without children.
            var channelList = moduleJToken["ChannelList"] as JArray;
            if (channelList != null && channelList.Count > 0)
            {
                var chrlNodeList = ChannelWriter.ToNode(doc, ret, channelList);
                if (chrlNodeList != null && chrlNodeList.Count > 0)
                {
                    foreach (var node in chrlNodeList)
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
