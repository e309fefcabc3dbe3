/*
 * Builds a JSON object for a graphics list element by passing its direct GraphicItem children to
 * the injected definition reader. The resulting array is stored only when non-empty; otherwise the
 * object is returned empty, never null.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDGraphicsListXmlReader", Type = typeof(IGSDGraphicsListXmlReader))]
    [System.Obsolete]
    public class GSDGraphicsListXmlReaderImpl : IGSDGraphicsListXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("GSDGraphicItemDefineXmlReader")]
        public IGSDGraphicItemDefineXmlReader ItemXmlReader;

        public JToken ToView(XmlNode listNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将图像列表节点转化为图像列表视图...");
            JToken result = new JObject();

            // Requires the gsd prefix in namespaceManager. The output key is CategoryItemList
            // rather than a name derived from GraphicItem, so consumers must read that key.
            XmlNodeList categoryItemNodeList = listNode.SelectNodes("gsd:GraphicItem", namespaceManager);
            if (categoryItemNodeList != null && categoryItemNodeList.Count > 0)
            {
                JArray categoryItemViewList = ItemXmlReader.ToView(categoryItemNodeList, namespaceManager);
                if (categoryItemViewList != null && categoryItemViewList.Count > 0)
                {
                    result["CategoryItemList"] = categoryItemViewList;
                }
            }

            log.Debug("转化完成");
            return result;
        }
    }
}
