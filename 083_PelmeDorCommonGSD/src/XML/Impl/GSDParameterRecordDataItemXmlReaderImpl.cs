/*
 * Converts ParameterRecordDataItem elements into JSON. The list overload walks the nodes and calls
 * the single-node overload for each one. That overload reads four numeric or flag attributes and
 * the Name text id, then passes all Const and Ref children and the MenuItem children of the first
 * MenuList to injected readers. The record data list reader calls the list overload only when a
 * list has no F_ParameterRecordDataItem.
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
    [AppService(Name = "GSDParameterRecordDataItemXmlReader", Type = typeof(IGSDParameterRecordDataItemXmlReader))]
    public class GSDParameterRecordDataItemXmlReaderImpl : IGSDParameterRecordDataItemXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("GSDConstXmlReader")]
        public IGSDConstXmlReader ConstXmlReader;

        [AppResource("GSDReferenceXmlReader")]
        public IGSDReferenceXmlReader ReferenceXmlReader;

        [AppResource("GSDMenuItemXmlReader")]
        public IGSDMenuItemXmlReader MenuItemXmlReader;

        /// <summary>
        /// Returns null rather than an empty array when the input is null or empty or yields no
        /// items, so callers must check for null as well as Count. Items keep document order.
        /// </summary>
        public JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将参数记录数据项节点列表转化为参数记录数据项视图列表...");
            JArray itemList = null;
            if (itemNodeList!=null && itemNodeList.Count>0)
            {
                itemList = new JArray();
                foreach (XmlNode itemNode in itemNodeList)
                {
                    // itemNode is typed XmlNode, so this call resolves to the single-node overload
                    // below and does not recurse into this method.
                    JToken item = this.ToView(itemNode, namespaceManager);
                    if (item!=null)
                    {
                        itemList.Add(item);
                    }
                }
            }
            log.Debug("转化完成");
            if (itemList!=null && itemList.Count>0)
            {
                return itemList;
            }

            return null;
        }

        public JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将参数记录数据项节点转化为参数记录数据项视图...");
            JToken item = new JObject();

            // A missing or empty Index stays 0 without logging. Text that Int32.Parse rejects or
            // that overflows is logged and also leaves 0.
            int gsdIndex = 0;
            XmlAttribute gsdIndexAtt = itemNode.Attributes["Index"];
            if (gsdIndexAtt != null)
            {
                String strIndex = gsdIndexAtt.Value;
                if (!String.IsNullOrEmpty(strIndex))
                {
                    try
                    {
                        gsdIndex = Int32.Parse(strIndex);
                    }
                    catch (System.Exception e)
                    {
                        log.Error(e, "无法将字符串转化为数字");
                    }
                }
            }
            item["GSDIndex"] = gsdIndex;

            // Parsed by the same rules: 4 gives 4, an empty attribute gives 0 silently, and 4.0
            // makes Int32.Parse throw, which is logged and leaves 0.
            int length = 0;
            XmlAttribute lengthAtt = itemNode.Attributes["Length"];
            if (lengthAtt != null)
            {
                String strLength = lengthAtt.Value;
                if (!String.IsNullOrEmpty(strLength))
                {
                    try
                    {
                        length = Int32.Parse(strLength);
                    }
                    catch (System.Exception e)
                    {
                        log.Error(e, "无法将字符串转化为数字");
                    }
                }
            }
            item["Length"] = length;

            int transferSequence = 0;
            XmlAttribute transferSequenceAtt = itemNode.Attributes["TransferSequence"];
            if (transferSequenceAtt != null)
            {
                String strTransferSequence = transferSequenceAtt.Value;
                if (!String.IsNullOrEmpty(strTransferSequence))
                {
                    try
                    {
                        transferSequence = Int32.Parse(strTransferSequence);
                    }
                    catch (System.Exception e)
                    {
                        log.Error(e, "无法将字符串转化为数字");
                    }
                }
            }
            item["TransferSequence"] = transferSequence;

            bool changeableWithBump = false;
            XmlAttribute changeableWithBumpAtt = itemNode.Attributes["ChangeableWithBump"];
            if (changeableWithBumpAtt != null)
            {
                String strChangeableWithBump = changeableWithBumpAtt.Value;
                if (strChangeableWithBump == "true")
                {
                    changeableWithBump = true;
                }
            }
            item["ChangeableWithBump"] = changeableWithBump;

            // The key is always written, holding null when there is no Name child or that child
            // has no TextId attribute.
            String nameTextId = null;
            XmlNode nameNode = itemNode.SelectSingleNode("gsd:Name", namespaceManager);
            if (nameNode!=null)
            {
                XmlAttribute nameTextIdAtt = nameNode.Attributes["TextId"];
                if (nameTextIdAtt!=null)
                {
                    nameTextId = nameTextIdAtt.Value;
                }
            }
            item["NameTextId"] = nameTextId;

            // All Const children go to the reader in one call, in document order. The key is set
            // only when the reader returns a non-empty array, so an item without constants has no
            // ConstDataList key.
            XmlNodeList constNodeList = itemNode.SelectNodes("gsd:Const", namespaceManager);
            if (constNodeList!=null && constNodeList.Count>0)
            {
                JArray constDataList = ConstXmlReader.ToView(constNodeList, namespaceManager);
                if (constDataList!=null && constDataList.Count>0)
                {
                    item["ConstDataList"] = constDataList;
                }
            }

            XmlNodeList refNodeList = itemNode.SelectNodes("gsd:Ref", namespaceManager);
            if (refNodeList!=null && refNodeList.Count>0)
            {
                JArray referenceList = ReferenceXmlReader.ToView(refNodeList, namespaceManager);
                if (referenceList!=null && referenceList.Count>0)
                {
                    item["ReferenceList"] = referenceList;
                }
            }

            // Only the first MenuList child is consulted, and only MenuItem elements directly
            // under it are read.
            XmlNode menuListNode = itemNode.SelectSingleNode("gsd:MenuList", namespaceManager);
            if (menuListNode!=null)
            {
                XmlNodeList menuItemNodeList = menuListNode.SelectNodes("gsd:MenuItem", namespaceManager);
                if (menuItemNodeList!=null && menuItemNodeList.Count>0)
                {
                    JArray menuItemList = MenuItemXmlReader.ToView(menuItemNodeList, namespaceManager);
                    if (menuItemList!=null && menuItemList.Count>0)
                    {
                        item["MenuItemList"] = menuItemList;
                    }
                }
            }

            log.Debug("转化完成");
            // Never null, so the list overload's null check on each item never drops an entry.
            return item;
        }
    }
}
