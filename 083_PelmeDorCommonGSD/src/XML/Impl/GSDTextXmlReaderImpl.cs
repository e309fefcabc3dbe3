/*
 * Converts Text elements into JSON pairs of identifier and value. The list overload converts each
 * node in order through the single-node overload, and returns null rather than an empty array when
 * the list is null or empty. Each view maps TextId to GSDId and Value to GSDValue, both null when
 * the attribute is absent.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDTextXmlReader", Type = typeof(IGSDTextXmlReader))]
    public class GSDTextXmlReaderImpl : IGSDTextXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public JArray ToView(XmlNodeList param, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将文本节点列表转化为文本视图列表...");
            JArray result = null;

            if (param != null && param.Count > 0)
            {
                result = new JArray();
                foreach (XmlNode node in param)
                {
                    JToken text = ToView(node, namespaceManager);
                    if (text != null)
                    {
                        result.Add(text);
                    }
                }
            }

            log.Debug("转化完成");

            // Callers such as the language reader add TextList only when this returns a non-empty
            // array.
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
            log.Debug("将文本节点转化为文本视图...");
            JToken result = new JObject();

            string gsdId = null;
            // Both values are taken verbatim. Duplicate TextId values across nodes are kept as
            // separate entries with no merging. For example, TextId="T1" and Value="Power" give
            // {"GSDId":"T1","GSDValue":"Power"}.
            XmlAttribute gsdIdAttr = param.Attributes["TextId"];
            if (gsdIdAttr != null)
            {
                gsdId = gsdIdAttr.Value;
            }
            result["GSDId"] = gsdId;

            string gsdValue = null;
            XmlAttribute gsdValueAttr = param.Attributes["Value"];
            if (gsdValueAttr != null)
            {
                gsdValue = gsdValueAttr.Value;
            }
            result["GSDValue"] = gsdValue;

            log.Debug("转化完成");

            return result;
        }
    }
}
