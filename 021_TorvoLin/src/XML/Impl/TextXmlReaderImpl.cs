/*
 * Turns key XML elements into JSON objects, with the name attribute as Name and the element's text
 * as Value.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.Config.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace TorvoLin.XML.Impl {
    [AppService(Name = "TextXmlReader", Type = typeof(ITextXmlReader))]
    public class TextXmlReaderImpl : ITextXmlReader {

        /// <summary>
        /// Follows the same null-for-empty rule as the language reader: an empty result comes back
        /// as null.
        /// </summary>
        public JArray ToView(XmlNodeList textNodeList) {
            log.Debug("将文本节点列表转化为文本视图列表...");
            JArray ret = null;
            if (textNodeList != null && textNodeList.Count > 0) {
                ret = new JArray();
                foreach (XmlNode textNode in textNodeList) {
                    var v = this.ToView(textNode);
                    if (v != null) {
                        ret.Add(v);
                    }
                }
            }
            log.Debug("转化完成");
            if (ret != null && ret.Count > 0) {
                return ret;
            } else {
                return null;
            }
        }

        public JToken ToView(XmlNode textNode) {
            log.Debug("将文本节点转化为文本视图...");
            JToken ret = new JObject();
            String name = null;
            XmlAttribute nameAttribute = textNode.Attributes["name"];
            if (nameAttribute != null) {
                name = nameAttribute.Value;
            } else {
                // A missing name is logged, but the object is still returned with a null Name;
                // DataLinkTextService.AddText later rejects it.
                log.Error("无法获取文本节点的名称属性");
            }
            ret["Name"] = name;
            // InnerText joins the text of all descendants, so markup inside a key is flattened.
            // For example, a key holding O followed by a bold K yields the Value OK.
            String text = textNode.InnerText;
            ret["Value"] = text;
            log.Debug("转化完成");
            return ret;
        }

        private static Logger log = NLog.LogManager.GetCurrentClassLogger();
    }
}
