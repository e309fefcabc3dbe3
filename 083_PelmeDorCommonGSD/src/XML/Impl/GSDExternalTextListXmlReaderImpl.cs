/*
 * Gathers the language elements of a text-list node into one LanguageList array, with the primary
 * language first. When a PrimaryLanguage child exists, it is converted through the language
 * reader. Then every Language child is converted in one batch and appended in document order.
 * Without a PrimaryLanguage child no LanguageList key is written, even if Language children are
 * present, and the returned object stays empty.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDExternalTextListXmlReader", Type = typeof(IGSDExternalTextListXmlReader))]
    [System.Obsolete]
    public class GSDExternalTextListXmlReaderImpl : IGSDExternalTextListXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("GSDLanguageXmlReader")]
        public IGSDLanguageXmlReader LanguageXmlReader;

        public JToken ToView(XmlNode param, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将扩展文本列表节点转化为扩展文本列表视图...");
            JToken result = new JObject();

            XmlNode primaryLanguageNode = param.SelectSingleNode("gsd:PrimaryLanguage", namespaceManager);
            if (primaryLanguageNode != null)
            {
                JArray languageList = new JArray();

                JToken primaryLanguage = LanguageXmlReader.ToView(primaryLanguageNode, namespaceManager);
                if (primaryLanguageNode != null)
                {
                    languageList.Add(primaryLanguage);
                }

                // The batch call returns null when there are no Language children, hence the null
                // and Count check before each view is copied into languageList.
                XmlNodeList languageNodeList = param.SelectNodes("gsd:Language", namespaceManager);
                if (languageNodeList != null && languageNodeList.Count > 0)
                {
                    JArray languageViewList = LanguageXmlReader.ToView(languageNodeList, namespaceManager);
                    if (languageViewList != null && languageViewList.Count > 0)
                    {
                        foreach (JToken languageView in languageViewList)
                        {
                            languageList.Add(languageView);
                        }
                    }
                }

                // With only a primary language the array has one entry. With a primary and two
                // Language children it has three, ordered primary first, then the two in document
                // order.
                result["LanguageList"] = languageList;
            }

            log.Debug("转化完成");
            return result;
        }
    }
}
