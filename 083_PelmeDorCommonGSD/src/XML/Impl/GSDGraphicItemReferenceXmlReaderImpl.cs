/*
 * Converts graphic item reference elements into JSON views holding the Type and GraphicItemTarget
 * attributes. The list overload converts each node through the single-node overload in document
 * order. When the node list is null or empty it returns null instead of [].
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDGraphicItemReferenceXmlReader", Type = typeof(IGSDGraphicItemReferenceXmlReader))]
    public class GSDGraphicItemReferenceXmlReaderImpl : IGSDGraphicItemReferenceXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public JArray ToView(XmlNodeList referenceNodeList, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将图标项参考节点列表转化为图标项参考视图列表...");
            JArray result = null;

            if (referenceNodeList != null && referenceNodeList.Count > 0)
            {
                result = new JArray();
                foreach (XmlNode itemNode in referenceNodeList)
                {
                    JToken itemView = ToView(itemNode, namespaceManager);
                    if (itemView != null)
                    {
                        result.Add(itemView);
                    }
                }
            }

            log.Debug("转化完成");

            // Callers must treat null as "no references", since an empty array is never returned.
            if (result != null && result.Count > 0)
            {
                return result;
            }
            else
            {
                return null;
            }
        }

        public JToken ToView(XmlNode referenceNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将图标项参考节点转化为图标项参考视图...");
            JToken result = new JObject();

            string gsdType = null;
            // Type is stored under the key GSDType, not Type. Both keys are always present, and
            // are null when their attribute is missing.
            XmlAttribute gsdTypeAttr = referenceNode.Attributes["Type"];
            if (gsdTypeAttr != null)
            {
                gsdType = gsdTypeAttr.Value;
            }
            result["GSDType"] = gsdType;

            string graphicItemTarget = null;
            // Taken verbatim with no lookup or validation. For example, Type="A" and
            // GraphicItemTarget="1" give {"GSDType":"A","GraphicItemTarget":"1"}.
            XmlAttribute graphicItemTargetAttr = referenceNode.Attributes["GraphicItemTarget"];
            if (graphicItemTargetAttr != null)
            {
                graphicItemTarget = graphicItemTargetAttr.Value;
            }
            result["GraphicItemTarget"] = graphicItemTarget;

            log.Debug("转化完成");
            return result;
        }
    }
}
