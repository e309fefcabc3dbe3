/*
 * Turns a GSD application-process XML element into one JSON object by handing each known child
 * list to an injected reader and storing the results under fixed keys. Two styles are used. For
 * device access points, modules, values, log book entries, graphics and categories, the method
 * selects the item children itself and passes the node list. For submodules, channel diagnostics,
 * process alarms and unit diagnostic types, it passes the list element whole. A section is left
 * out, rather than written as null, when its element is missing or its reader returns nothing
 * usable, so consumers must treat every key as optional. The external text section is built here:
 * the primary language comes first, then the other languages.
 */
using System;
using System.Xml;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.XML.Impl
{
    /// <summary>
    /// 应用过程XML读取实现
    /// </summary>
    [AppService(
		Name = "GSDApplicationProcessXmlReader",
		Type = typeof(IGSDApplicationProcessXmlReader)
	)]
    public class GSDApplicationProcessXmlReaderImpl
        : IGSDApplicationProcessXmlReader
    {
        /// <summary>
        /// These readers carry AppResource service names and are never assigned in this class.
        /// ToView calls them without null checks, so each must be set before its section is
        /// reached. A reader is only called when its section exists in the XML.
        /// </summary>
        [AppResource("GSDDeviceAccessPointItemXmlReader")]
        public IGSDDeviceAccessPointItemXmlReader DeviceAccessPointItemXmlReader;

        [AppResource("GSDModuleItemXmlReader")]
        public IGSDModuleItemXmlReader ModuleItemXmlReader;

        [AppResource("GSDSubmoduleListXmlReader")]
        public IGSDSubmoduleListXmlReader SubmoduleListXmlReader;

        [AppResource("GSDValueItemXmlReader")]
        public IGSDValueItemXmlReader ValueItemXmlReader;

        [AppResource("GSDChannelDiagListXmlReader")]
        public IGSDChannelDiagListXmlReader ChannelDiagListXmlReader;

        [AppResource("GSDChannelProcessAlarmListXmlReader")]
        public IGSDChannelProcessAlarmListXmlReader ChannelProcessAlarmListXmlReader;
        [AppResource("GSDUnitDiagTypeListXmlReader")]
        public IGSDUnitDiagTypeListXmlReader UnitDiagTypeListXmlReader;
        [AppResource("GSDLogBookEntryItemXmlReader")]
        public IGSDLogBookEntryItemXmlReader LogBookEntryItemXmlReader;
        [AppResource("GSDGraphicItemDefineXmlReader")]
        public IGSDGraphicItemDefineXmlReader GraphicItemDefineXmlReader;
        [AppResource("GSDCategoryItemXmlReader")]
        public IGSDCategoryItemXmlReader CategoryItemXmlReader;
        [AppResource("GSDLanguageXmlReader")]
        public IGSDLanguageXmlReader LanguageXmlReader;


        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// processNode is the element whose direct children are searched. namespaceManager must map
        /// the gsd prefix, or the first SelectSingleNode throws an XPathException. SelectSingleNode
        /// takes only the first matching list element, so a repeated list element is ignored. Keys
        /// are added in the order of the checks below, which is their order in the serialized JSON,
        /// whatever their order in the XML.
        /// </summary>
        public JToken ToView(XmlNode processNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将应用过程节点转化为应用过程视图...");
            // Starts empty, so a process element with none of the known lists yields an empty
            // object, never null.
            JToken view = new JObject();
            //DeviceAccessPoint节点
            XmlNode deviceAccessPointListNode = processNode.SelectSingleNode("gsd:DeviceAccessPointList", namespaceManager);
            if (deviceAccessPointListNode != null)
            {
                XmlNodeList deviceAccessPointItemNodeList = deviceAccessPointListNode.SelectNodes("gsd:DeviceAccessPointItem", namespaceManager);
                // The Count check keeps the item reader from running on an empty list. For
                // example, a DeviceAccessPointList element with no DeviceAccessPointItem children
                // produces no DeviceAccessPointList key.
                if (deviceAccessPointItemNodeList != null && deviceAccessPointItemNodeList.Count > 0)
                {
                    JArray deviceAccessPointArray = DeviceAccessPointItemXmlReader.ToView(deviceAccessPointItemNodeList, namespaceManager);
                    // The reader's result may be null or an empty array. Both are dropped, so the
                    // key never holds null or an empty array.
                    if (deviceAccessPointArray != null && deviceAccessPointArray.Count > 0)
                    {
                        view["DeviceAccessPointList"] = deviceAccessPointArray;
                    }
                }
            }


            //模块列表节点
            XmlNode moduleListNode = processNode.SelectSingleNode("gsd:ModuleList", namespaceManager);
            if (moduleListNode != null)
            {
                // Same select-items-then-convert pattern as the access points. Only direct
                // ModuleItem children of the first ModuleList are read.
                XmlNodeList moduleItemNodeList = moduleListNode.SelectNodes("gsd:ModuleItem", namespaceManager);
                if (moduleItemNodeList != null && moduleItemNodeList.Count > 0)
                {
                    JArray moduleArray = ModuleItemXmlReader.ToView(moduleItemNodeList, namespaceManager);
                    if (moduleArray != null && moduleArray.Count > 0)
                    {
                        view["ModuleList"] = moduleArray;
                    }
                }
            }


            //子模块列表节点
            XmlNode submoduleListNode = processNode.SelectSingleNode("gsd:SubmoduleList", namespaceManager);
            if (submoduleListNode != null)
            {
                // Here the list element itself goes to the reader, which picks its own children.
                // Only a null result is filtered out, so any non-null token it returns is stored
                // as is.
                JToken submoduleView = SubmoduleListXmlReader.ToView(submoduleListNode, namespaceManager);
                if (submoduleView != null)
                {
                    view["SubmoduleList"] = submoduleView;
                }
            }

            //过程值列表节点
            XmlNode valueListNode = processNode.SelectSingleNode("gsd:ValueList", namespaceManager);
            if (valueListNode != null)
            {
                // ValueItem children are gathered here and converted as one list, like the modules
                // above.
                XmlNodeList valueItemNodeList = valueListNode.SelectNodes("gsd:ValueItem", namespaceManager);
                if (valueItemNodeList != null && valueItemNodeList.Count > 0)
                {
                    JArray valueArray = ValueItemXmlReader.ToView(valueItemNodeList, namespaceManager);
                    if (valueArray != null && valueArray.Count > 0)
                    {
                        view["ValueList"] = valueArray;
                    }
                }
            }


            //通道诊断列表节点
            XmlNode channelDiagListNode = processNode.SelectSingleNode("gsd:ChannelDiagList", namespaceManager);
            if (channelDiagListNode != null)
            {
                // Whole-element pattern, as for SubmoduleList. ChannelProcessAlarmList and
                // UnitDiagTypeList below follow the same steps.
                JToken channelDiagListView = ChannelDiagListXmlReader.ToView(channelDiagListNode, namespaceManager);
                if (channelDiagListView != null)
                {
                    view["ChannelDiagList"] = channelDiagListView;
                }
            }


            //过程报警列表节点
            XmlNode channelProcessAlarmListNode = processNode.SelectSingleNode("gsd:ChannelProcessAlarmList", namespaceManager);
            if (channelProcessAlarmListNode != null)
            {
                JToken channelProcessAlarmListView = ChannelProcessAlarmListXmlReader.ToView(channelProcessAlarmListNode, namespaceManager);
                if (channelProcessAlarmListView != null)
                {
                    view["ChannelProcessAlarmList"] = channelProcessAlarmListView;
                }
            }


            //组件诊断类型列表节点
            XmlNode unitDiagTypeListNode = processNode.SelectSingleNode("gsd:UnitDiagTypeList", namespaceManager);
            if (unitDiagTypeListNode != null)
            {
                JToken unitDiagTypeListView = UnitDiagTypeListXmlReader.ToView(unitDiagTypeListNode, namespaceManager);
                if (unitDiagTypeListView != null)
                {
                    view["UnitDiagTypeList"] = unitDiagTypeListView;
                }
            }


            //日志记录项列表节点
            XmlNode logBookEntryListNode = processNode.SelectSingleNode("gsd:LogBookEntryList", namespaceManager);
            if (logBookEntryListNode != null)
            {
                // LogBookEntryItem children are gathered and converted as one list. The key is
                // omitted when the reader yields null or nothing.
                XmlNodeList logBookEntryItemNodeList = logBookEntryListNode.SelectNodes("gsd:LogBookEntryItem", namespaceManager);
                if (logBookEntryItemNodeList != null && logBookEntryItemNodeList.Count > 0)
                {
                    JArray logBookEntryListView = LogBookEntryItemXmlReader.ToView(logBookEntryItemNodeList, namespaceManager);
                    if (logBookEntryListView != null && logBookEntryListView.Count > 0)
                    {
                        view["LogBookEntryList"] = logBookEntryListView;
                    }
                }
            }


            //组态图列表节点
            XmlNode graphicListNode = processNode.SelectSingleNode("gsd:GraphicsList", namespaceManager);
            // The XML element is GraphicsList with GraphicItem children, but the view key is
            // GraphicList. Consumers must use the view name.
            if (graphicListNode != null)
            {
                XmlNodeList graphicItemNodeList = graphicListNode.SelectNodes("gsd:GraphicItem", namespaceManager);
                if (graphicItemNodeList != null && graphicItemNodeList.Count > 0)
                {
                    JArray graphicListView = GraphicItemDefineXmlReader.ToView(graphicItemNodeList, namespaceManager);
                    if (graphicListView != null && graphicListView.Count > 0)
                    {
                        view["GraphicList"] = graphicListView;
                    }
                }
            }


            //分类列表节点
            XmlNode categoryListNode = processNode.SelectSingleNode("gsd:CategoryList", namespaceManager);
            if (categoryListNode != null)
            {
                // CategoryItem children are gathered and passed as a list. The result is stored
                // only when it has at least one entry.
                XmlNodeList categoryItemNodeList = categoryListNode.SelectNodes("gsd:CategoryItem", namespaceManager);
                if (categoryItemNodeList != null && categoryItemNodeList.Count > 0)
                {
                    JArray categoryListView = CategoryItemXmlReader.ToView(categoryItemNodeList, namespaceManager);
                    if (categoryListView != null && categoryListView.Count > 0)
                    {
                        view["CategoryList"] = categoryListView;
                    }
                }
            }

            //多语言文本
            XmlNode externalTextListNode = processNode.SelectSingleNode("gsd:ExternalTextList", namespaceManager);
            // External texts are flattened into one array: the primary language first, then each
            // Language element in document order. For a list with a PrimaryLanguage and two
            // Language children, the array has three entries, with the primary at index 0.
            if (externalTextListNode != null)
            {
                XmlNode primaryLanguageNode = externalTextListNode.SelectSingleNode("gsd:PrimaryLanguage", namespaceManager);
                // Without a PrimaryLanguage element the whole section is skipped, even when
                // Language elements are present.
                if (primaryLanguageNode != null)
                {
                    JArray arrayView = new JArray();

                    // The same language reader converts both the single primary node and, below,
                    // the list of other languages.
                    JToken primaryLanguageView = LanguageXmlReader.ToView(primaryLanguageNode, namespaceManager);
                    if (primaryLanguageNode != null)
                    {
                        arrayView.Add(primaryLanguageView);
                    }

                    // Language elements are searched as siblings of PrimaryLanguage, that is, as
                    // direct children of ExternalTextList.
                    XmlNodeList languageNodeList = externalTextListNode.SelectNodes("gsd:Language", namespaceManager);
                    if (languageNodeList != null && languageNodeList.Count > 0)
                    {
                        JArray languageListView = LanguageXmlReader.ToView(languageNodeList, namespaceManager);
                        if (languageListView != null && languageListView.Count > 0)
                        {
                            // Entries are appended one by one, so they sit in the same flat array
                            // after the primary rather than as a nested array.
                            foreach (JToken languageView in languageListView)
                            {
                                arrayView.Add(languageView);
                            }
                        }
                    }
                    if (arrayView != null && arrayView.Count > 0)
                    {
                        view["ExternalTextList"] = arrayView;
                    }
                }
            }
            log.Debug("转化完成");
            // Returns the object even when it is empty. There is no try/catch here, so exceptions
            // from XPath or from any reader reach the caller.
            return view;
        }
    }
}
