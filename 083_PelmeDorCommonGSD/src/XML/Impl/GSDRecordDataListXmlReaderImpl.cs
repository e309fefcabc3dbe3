/*
 * Builds the JSON view of a record data list element. It chooses between one F parameter record
 * data item and a list of plain parameter record data items, each handled by its injected reader.
 * At most one of the two keys is ever set.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;
using PelmeDor.Common.GSD.XML;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDRecordDataListXmlReader", Type = typeof(IGSDRecordDataListXmlReader))]
    public class GSDRecordDataListXmlReaderImpl : IGSDRecordDataListXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("GSDFParameterRecordDataItemXmlReader")]
        public IGSDFParameterRecordDataItemXmlReader FItemXmlReader;

        [AppResource("GSDParameterRecordDataItemXmlReader")]
        public IGSDParameterRecordDataItemXmlReader ItemXmlReader;

        public JToken ToView(XmlNode listNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将记录数据列表节点转化为记录数据列表视图...");
            JToken list = new JObject();

            // The F item takes precedence. When it is present, ParameterRecordDataItem siblings
            // are never read, even if the F reader returns null and the key is left out.
            XmlNode fParameterRecordDataItemNode = listNode.SelectSingleNode("gsd:F_ParameterRecordDataItem", namespaceManager);
            if (fParameterRecordDataItemNode!=null)
            {
                JToken fParameterRecordDataItem = FItemXmlReader.ToView(fParameterRecordDataItemNode, namespaceManager);
                if (fParameterRecordDataItem!=null)
                {
                    list["FParameterRecordDataItem"] = fParameterRecordDataItem;
                }
            }
            else
            {
                // Reached only without an F item; the item reader returns null for no usable
                // items, and that case is also checked here before the key is set.
                XmlNodeList parameterRecordDataItemNodeList = listNode.SelectNodes("gsd:ParameterRecordDataItem", namespaceManager);
                if (parameterRecordDataItemNodeList!=null && parameterRecordDataItemNodeList.Count>0)
                {
                    JArray parameterRecordDataItemList = ItemXmlReader.ToView(parameterRecordDataItemNodeList, namespaceManager);
                    if (parameterRecordDataItemList!=null && parameterRecordDataItemList.Count>0)
                    {
                        list["ParameterRecordDataItemList"] = parameterRecordDataItemList;
                    }
                }
            }

            log.Debug("转化完成");
            // Never null; a list with neither kind of child yields an empty object.
            return list;
        }
    }
}
