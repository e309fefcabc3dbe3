/*
 * Converts one GSD ErrorCode2Value element into a JSON object that holds the TextId of its
 * gsd:Name and gsd:Help children as NameTextId and HelpTextId. There is no list overload;
 * GSDLogBookEntryItemXmlReaderImpl passes its single ErrorCode2Value child here.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl {
    /// <summary>
    /// GSD错误代码2值XML文件读取器实现
    /// </summary>
    [AppService(Name = "GSDErrorCode2ValueXmlReader", Type = typeof(IGSDErrorCode2ValueXmlReader))]
    public class GSDErrorCode2ValueXmlReaderImpl : IGSDErrorCode2ValueXmlReader {

        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将错误代码2值节点转化为错误代码2值视图
        /// </summary>
        /// <param name="valueNode">错误代码2值节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>错误代码2值视图</returns>
        public JToken ToView(XmlNode valueNode, XmlNamespaceManager namespaceManager) {
            log.Debug("将错误代码2值节点转化为错误代码2值视图...");
            JToken valueView = new JObject();
            //文本编号标识文本属性
            string textId = null;
            // Requires the gsd prefix in namespaceManager; when the child or its TextId attribute
            // is missing, the key is still written with a null value.
            XmlNode nameNode = valueNode.SelectSingleNode("gsd:Name", namespaceManager);
            if (nameNode != null) {
                XmlAttribute textIdAttr = nameNode.Attributes["TextId"];
                if (textIdAttr != null) {
                    textId = textIdAttr.Value;
                }
            }
            valueView["NameTextId"] = textId;
            //帮助文本编号标记文本属性
            string helpTextId = null;
            // The returned object always holds both keys, so this method never returns null to its
            // caller.
            XmlNode helpNode = valueNode.SelectSingleNode("gsd:Help", namespaceManager);
            if (helpNode != null) {
                XmlAttribute textIdAttr = helpNode.Attributes["TextId"];
                if (textIdAttr != null) {
                    helpTextId = textIdAttr.Value;
                }
            }
            valueView["HelpTextId"] = helpTextId;
            log.Debug("转化完成");
            return valueView;
        }
    }
}
