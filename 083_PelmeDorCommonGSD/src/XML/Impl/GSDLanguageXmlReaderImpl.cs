/*
 * Converts language elements into JSON views holding a primary flag, a language code and the
 * converted text entries. The list overload converts each node through the single-node overload
 * and returns null when nothing is converted. The single-node overload decides IsPrimary from the
 * element name and reads xml:lang with "en" as a fallback. It passes the direct Text children to
 * the injected text reader, adding TextList only when that reader returns entries.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDLanguageXmlReader", Type = typeof(IGSDLanguageXmlReader))]
    public class GSDLanguageXmlReaderImpl : IGSDLanguageXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GSDTextXmlReader")]
        public IGSDTextXmlReader TextXmlReader;

        public JArray ToView(XmlNodeList param, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将语言节点列表转化为语言视图列表...");
            JArray result = null;

            if (param != null && param.Count > 0)
            {
                result = new JArray();
                foreach (XmlNode node in param)
                {
                    JToken language = ToView(node, namespaceManager);
                    if (language != null)
                    {
                        result.Add(language);
                    }
                }
            }

            log.Debug("转化完成");

            // Null or empty input returns null, not an empty array.
            if (result != null && result.Count > 0)
            {
                return result;
            }
            else
            {
                return null;
            }
        }

        public JToken ToView(XmlNode param, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将语言节点转化为语言视图...");
            JToken result = new JObject();

            string nodeName = param.Name;
            // XmlNode.Name is the qualified name, so this matches only an element written as
            // PrimaryLanguage without a prefix. Any other name, including Language, sets IsPrimary
            // to false.
            if (nodeName == "PrimaryLanguage")
            {
                result["IsPrimary"] = true;
            }
            else
            {
                result["IsPrimary"] = false;
            }

            // A missing xml:lang attribute yields "en", so Category is never null. An attribute
            // that is present but empty gives "".
            string category = "en";
            // The indexer matches by qualified name, so the attribute must be spelled xml:lang.
            XmlAttribute categoryAttr = param.Attributes["xml:lang"];
            if (categoryAttr != null)
            {
                category = categoryAttr.Value;
            }
            result["Category"] = category;

            // TextList is omitted, not set to null, when there are no Text children or the text
            // reader returns null.
            XmlNodeList textNodeList = param.SelectNodes("gsd:Text", namespaceManager);
            if (textNodeList != null && textNodeList.Count > 0)
            {
                JArray textViewList = TextXmlReader.ToView(textNodeList, namespaceManager);
                if (textViewList != null && textViewList.Count > 0)
                {
                    result["TextList"] = textViewList;
                }
            }

            log.Debug("转化完成");

            return result;
        }
    }
}
