/*
 * Converts language XML elements into JSON views. Each element's name, is_default and description
 * attributes become properties. Its key child elements are converted by the injected TextXmlReader
 * into a TextList.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace TorvoLin.XML.Impl {

    [AppService(Name = "LanguageXmlReader", Type = typeof(ILanguageXmlReader))]

    public class LanguageXmlReaderImpl : ILanguageXmlReader {

        [AppResource("TextXmlReader")]
        public ITextXmlReader TextXmlReader;

        /// <summary>
        /// Returns null rather than an empty array when the list is null, empty or yields no items,
        /// so callers only need a null check.
        /// </summary>
        public JArray ToView (XmlNodeList languageNodeList) {
            log.Debug("将语言节点列表转化为语言视图列表...");
            JArray ret = null;
            if (languageNodeList != null && languageNodeList.Count > 0) {
                ret = new JArray();
                foreach (XmlNode textNode in languageNodeList) {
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

        public JToken ToView (XmlNode languageNode) {
            log.Debug("将语言节点转化为语言视图...");
            JToken ret = new JObject();
            String nameValue = null;
            XmlAttribute nameAttribute = languageNode.Attributes["name"];
            if (nameAttribute != null) {
                nameValue = nameAttribute.Value;
            }
            ret["Name"] = nameValue;
            Boolean isDefaultValue = false;
            XmlAttribute isDefaultAttribute = languageNode.Attributes["is_default"];
            if (isDefaultAttribute != null) {
                var v = isDefaultAttribute.Value;
                if (!String.IsNullOrEmpty(v)) {
                    // Only the exact string 1 counts as default; true, yes or any other value
                    // gives false.
                    isDefaultValue = (v == "1");
                }
            }
            ret["IsDefault"] = isDefaultValue;
            String descriptionValue = null;
            XmlAttribute descriptionAttribute = languageNode.Attributes["description"];
            if (descriptionAttribute != null) {
                descriptionValue = descriptionAttribute.Value;
            }
            ret["Description"] = descriptionValue;
            // SelectNodes with a bare name matches direct children only, so nested key elements
            // are not collected.
            XmlNodeList textNodeList = languageNode.SelectNodes("key");
            if (textNodeList != null && textNodeList.Count > 0) {
                JArray textJArray = this.TextXmlReader.ToView(textNodeList);
                // TextList is left out when there are no texts, which makes
                // DataLinkLanguageService.AddLanguage skip this language.
                if (textJArray != null && textJArray.Count > 0) {
                    ret["TextList"] = textJArray;
                }
            }
            log.Debug("转化完成");
            // Example: a language element with name en and is_default 1 holding one key named Ok
            // with text OK gives Name en, IsDefault true, Description null and TextList [{Name Ok,
            // Value OK}].
            return ret;
        }

        private static Logger log = NLog.LogManager.GetCurrentClassLogger();
    }
}
