/*
 * Converts graphic definition elements to JSON views. The list overload calls the single-node
 * overload for each node and returns null rather than an empty array. Each view carries the ID and
 * GraphicFile attributes and the inner XML of an Embedded child, with double quotes and colons
 * percent-encoded.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDGraphicItemDefineXmlReader", Type = typeof(IGSDGraphicItemDefineXmlReader))]
    public class GSDGraphicItemDefineXmlReaderImpl : IGSDGraphicItemDefineXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将图像定义节点列表转化为图像定义视图列表...");
            JArray result = null;

            // A null or empty node list skips the loop, and the count check below then turns that
            // into a null return.
            if (itemNodeList != null && itemNodeList.Count > 0)
            {
                result = new JArray();
                foreach (XmlNode itemNode in itemNodeList)
                {
                    JToken itemView = ToView(itemNode, namespaceManager);
                    if (itemView != null)
                    {
                        result.Add(itemView);
                    }
                }
            }

            log.Debug("转化完成");

            if (result != null && result.Count > 0)
            {
                return result;
            }
            else
            {
                return null;
            }
        }

        public JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将图像定义节点转化为图像定义视图...");
            JToken result = new JObject();

            string gsdId = null;
            // ID is stored under the key GSDId. A missing attribute still writes the key, with a
            // null value.
            XmlAttribute gsdIdAttr = itemNode.Attributes["ID"];
            if (gsdIdAttr != null)
            {
                gsdId = gsdIdAttr.Value;
            }
            result["GSDId"] = gsdId;

            string graphicFile = null;
            XmlAttribute graphicFileAttr = itemNode.Attributes["GraphicFile"];
            if (graphicFileAttr != null)
            {
                graphicFile = graphicFileAttr.Value;
            }
            result["GraphicFile"] = graphicFile;

            string embedded = null;
            // Only the first gsd:Embedded child is read. Without one, Embedded is null; with an
            // empty one, it is "" because InnerXml returns an empty string.
            XmlNode embeddedNode = itemNode.SelectSingleNode("gsd:Embedded", namespaceManager);
            if (embeddedNode != null)
            {
                // InnerXml is the markup of the children as text, not just their text content, so
                // nested elements survive as tags.
                embedded = embeddedNode.InnerXml;
                if (!string.IsNullOrEmpty(embedded))
                {
                    // Only " and : are replaced, with %22 and %3A; other characters, including <,
                    // > and %, are left as they are. For example, <p d="x:y"/> becomes <p
                    // d=%22x%3Ay%22/>.
                    embedded = embedded.Replace("\"", "%22").Replace(":", "%3A");
                }
            }
            result["Embedded"] = embedded;

            log.Debug("转化完成");
            return result;
        }
    }
}
