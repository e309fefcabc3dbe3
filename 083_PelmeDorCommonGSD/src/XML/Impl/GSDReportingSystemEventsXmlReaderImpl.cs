/*
 * These classes turn elements of a GSD XML document into Newtonsoft JSON views. Each reader is
 * registered as an app service and returns a JObject, and some readers get other readers injected
 * by service name and hand child elements to them. Every XPath query uses the "gsd" prefix, so the
 * XmlNamespaceManager passed down must map that prefix, or selection throws. Attributes always
 * become keys: text is copied as is or set to null, numbers fall back to 0, and flags are true
 * only for the exact text "true". A child view is added only when its reader returns something
 * non-null and non-empty, so a missing key means the element was absent or produced nothing.
 */
namespace PelmeDor.Common.GSD.XML.Impl;

using System;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using NLog;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


using System.Xml;
using System.Collections.Generic;


/// <summary>
/// 报告系统事件 XML阅读器实现。
/// 
/// 注意，该功能已过期，功能已经融合到“插槽/子槽XML阅读器”之中。
/// </summary>
[Obsolete]
[AppService(Name = "GSDReportingSystemEventsXmlReader", Type = typeof(IGSDReportingSystemEventsXmlReader))]
public class GSDReportingSystemEventsXmlReaderImpl : IGSDReportingSystemEventsXmlReader
{
    /// <summary>
    /// One static logger per class, used only for Debug messages at the start and end of a
    /// conversion and for Error on failed number parsing.
    /// </summary>
    private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();




    /// <summary>
    /// Filled by the app container from the service named "GSDObserverXmlReader". ToView calls it
    /// without a null check, so injection must happen before the first conversion.
    /// </summary>
    [AppResource("GSDObserverXmlReader")]
    public IGSDObserverXmlReader ObserverXmlReader;





    /// <summary>
    /// The result holds at most one key, ObserverList. When the node has no gsd:Observer children,
    /// or the observer reader returns null or an empty array, the result is an empty JObject, never
    /// null.
    /// </summary>
    public JToken ToView(XmlNode eventsNode, XmlNamespaceManager namespaceManager)
    {
        log.Debug("将报告系统事件节点转化为报告系统事件视图...");

        JToken view = new JObject();


        #region 观察者列表

        // The relative path matches only direct child elements named Observer in the gsd
        // namespace; deeper descendants are not picked up.
        XmlNodeList observerNodeList = eventsNode.SelectNodes("gsd:Observer", namespaceManager);
        if (observerNodeList != null && observerNodeList.Count > 0)
        {
            JArray observerViewList = this.ObserverXmlReader.ToView(observerNodeList, namespaceManager);
            // The key is left out instead of being set to null or an empty array, so callers can
            // test for its presence alone.
            if (observerViewList != null && observerViewList.Count > 0)
            {
                view["ObserverList"] = observerViewList;
            }
        }

        #endregion


        log.Debug("转化完成");

        return view;
    }
}














/// <summary>
/// 插槽集群 XML阅读器实现。
/// </summary>
[AppService(Name = "GSDSlotClusterXmlReader", Type = typeof(IGSDSlotClusterXmlReader))]
public class GSDSlotClusterXmlReaderImpl : IGSDSlotClusterXmlReader
{
    private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();




    /// <summary>
    /// Both attributes are copied as raw strings, and both keys are always written. For example,
    /// &lt;SlotCluster Count="4"/&gt; gives {"Count":"4","FieldbusType":null}. Count is not parsed
    /// into a number, so a malformed value passes through unchanged.
    /// </summary>
    public JToken ToView(XmlNode clusterNode, XmlNamespaceManager namespaceManager)
    {
        log.Debug("将插槽集群节点转化为插槽集群视图...");

        JToken view = new JObject();





        #region Count

        string count = null;
        XmlAttribute countAttribute = clusterNode.Attributes["Count"];
        if (countAttribute != null)
        {
            count = countAttribute.Value;
        }

        // When the attribute is absent, assigning a null string stores a JSON null token, so the
        // key is still present.
        view["Count"] = count;

        #endregion




        #region FieldbusType

        string fieldbusType = null;
        XmlAttribute fieldbusTypeAttribute = clusterNode.Attributes["FieldbusType"];
        if (fieldbusTypeAttribute != null)
        {
            fieldbusType = fieldbusTypeAttribute.Value;
        }

        view["FieldbusType"] = fieldbusType;

        #endregion




        log.Debug("转化完成");

        return view;
    }
}














/// <summary>
/// 子模块项 XML阅读器实现。
/// </summary>
[AppService(Name = "GSDSubmoduleItemXmlReader", Type = typeof(IGSDSubmoduleItemXmlReader))]
public class GSDSubmoduleItemXmlReaderImpl : IGSDSubmoduleItemXmlReader
{
    private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();





    /// <summary>
    /// Each injected reader handles one kind of child element in the single-item ToView. All of
    /// them are dereferenced without null checks, so every named service must be resolvable
    /// whenever that child element occurs.
    /// </summary>
    [AppResource("GSDIODataXmlReader")]
    public IGSDIODataXmlReader IODataXmlReader;

    [AppResource("GSDRecordDataListXmlReader")]
    public IGSDRecordDataListXmlReader RecordDataListXmlReader;

    [AppResource("GSDModuleInfoXmlReader")]
    public IGSDModuleInfoXmlReader ModuleInfoXmlReader;

    [AppResource("GSDGraphicItemReferenceXmlReader")]
    public IGSDGraphicItemReferenceXmlReader GraphicItemReferenceXmlReader;

    [AppResource("GSDIsochroneModeXmlReader")]
    public IGSDIsochroneModeXmlReader IsochroneModeXmlReader;

    [AppResource("GSDSlotClusterXmlReader")]
    public IGSDSlotClusterXmlReader SlotClusterXmlReader;

    [AppResource("GSDPROFIenergyXmlReader")]
    public IGSDPROFIenergyXmlReader EnergyXmlReader;

    /// <summary>
    /// This is the same observer reader service used by the reporting-system-events reader. Here
    /// its output is stored under ReportingSystemEvents.
    /// </summary>
    [AppResource("GSDObserverXmlReader")]
    public IGSDObserverXmlReader ObserverXmlReader;





    /// <summary>
    /// Converts each node through the single-item overload and keeps document order. That overload
    /// always returns a new JObject, so no item is dropped. The result is null only when the list
    /// is null or empty, never an empty array.
    /// </summary>
    public JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager)
    {
        log.Debug("将子模块项节点列表转化为子模块项视图列表...");


        JArray itemViewList = null;
        if (itemNodeList != null && itemNodeList.Count > 0)
        {
            itemViewList = new JArray();
            foreach (XmlNode itemNode in itemNodeList)
            {
                JToken itemView = this.ToView(itemNode, namespaceManager);
                if (itemView != null)
                {
                    itemViewList.Add(itemView);
                }
            }
        }


        log.Debug("转化完成");

        // An empty array is folded into null, so callers only need a null check.
        if (itemViewList != null && itemViewList.Count > 0)
        {
            return itemViewList;
        }

        return null;
    }

    /// <summary>
    /// Attribute sections run first and always write their key, filling in a default when the
    /// attribute is missing. Child-element sections run after and add a key only when the element
    /// exists and its reader returns a value. Missing children therefore never cause null keys.
    /// </summary>
    public JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager)
    {
        log.Debug("将子模块项节点转化为子模块项视图...");

        JToken view = new JObject();

        #region GSDId

        string gsdId = null;
        XmlAttribute gsdIdAttribute = itemNode.Attributes["ID"];
        if (gsdIdAttribute != null)
        {
            gsdId = gsdIdAttribute.Value;
        }
        view["GSDId"] = gsdId;

        #endregion

        #region SubModuleIdentNumber

        string subModuleIdentNumber = null;
        XmlAttribute subModuleIdentNumberAttr = itemNode.Attributes["SubmoduleIdentNumber"];
        if (subModuleIdentNumberAttr != null)
        {
            subModuleIdentNumber = subModuleIdentNumberAttr.Value;
        }
        view["SubModuleIdentNumber"] = subModuleIdentNumber;

        #endregion

        #region API

        // API defaults to 0. An empty or missing attribute leaves 0. Text that int.Parse rejects
        // is logged and also leaves 0: "abc" raises FormatException, and "3000000000" raises
        // OverflowException. An absent API and an unparsable API therefore look the same in the
        // view.
        int api = 0;
        XmlAttribute apiAttr = itemNode.Attributes["API"];
        if (apiAttr != null)
        {
            string apiString = apiAttr.Value;
            if (!string.IsNullOrEmpty(apiString))
            {
                try
                {
                    api = int.Parse(apiString);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法将字符串转化为数字");
                }
            }
        }
        view["API"] = api;

        #endregion

        #region PROFIsafeSupported

        bool profiSafeSupported = false;
        XmlAttribute profiSafeSupportedAttr = itemNode.Attributes["PROFIsafeSupported"];
        if (profiSafeSupportedAttr != null)
        {
            string strProfiSafeSupported = profiSafeSupportedAttr.Value;

            // The comparison is ordinal and case-sensitive. "True", "TRUE" and "1" all give false,
            // even though XML Schema booleans accept "1".
            profiSafeSupported = (strProfiSafeSupported == "true");
        }
        view["PROFIsafeSupported"] = profiSafeSupported;

        #endregion

        #region WriteableIMRecords

        string writeableIMRecords = null;
        XmlAttribute writeableIMRecordsAttr = itemNode.Attributes["Writeable_IM_Records"];
        if (writeableIMRecordsAttr != null)
        {
            writeableIMRecords = writeableIMRecordsAttr.Value;
        }
        view["WriteableIMRecords"] = writeableIMRecords;

        #endregion

        #region IM5Supported

        bool isSupported = false;
        XmlAttribute isSupportedAttr = itemNode.Attributes["IM5_Supported"];
        if (isSupportedAttr != null)
        {
            string strIsSupported = isSupportedAttr.Value;

            isSupported = (strIsSupported == "true");
        }
        view["IM5Supported"] = isSupported;

        #endregion

        #region MaxiParameterSize

        // This follows the same rule as API: missing, empty, non-numeric or out-of-range text all
        // become 0, and parse failures are logged at Error.
        int maxiParameterSize = 0;
        XmlAttribute maxiParameterSizeAttr = itemNode.Attributes["Max_iParameterSize"];
        if (maxiParameterSizeAttr != null)
        {
            string strMaxiParameterSize = maxiParameterSizeAttr.Value;
            if (!string.IsNullOrEmpty(strMaxiParameterSize))
            {
                try
                {
                    maxiParameterSize = int.Parse(strMaxiParameterSize);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法将字符串转化为数字");
                }
            }
        }
        view["MaxiParameterSize"] = maxiParameterSize;

        #endregion

        #region SubSysModuleDirIndex

        // The same parse-with-fallback rule applies, so a directory index of 0 cannot be told
        // apart from a missing or bad value.
        int subSysModuleDirIndex = 0;
        XmlAttribute subSysModuleDirIndexAttr = itemNode.Attributes["SubsysModuleDirIndex"];
        if (subSysModuleDirIndexAttr != null)
        {
            string strSubSysModuleDirIndex = subSysModuleDirIndexAttr.Value;
            if (!string.IsNullOrEmpty(strSubSysModuleDirIndex))
            {
                try
                {
                    subSysModuleDirIndex = int.Parse(strSubSysModuleDirIndex);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法将字符串转化为数字");
                }
            }
        }
        view["SubSysModuleDirIndex"] = subSysModuleDirIndex;

        #endregion

        #region SupportedSubstitutionModes

        // The value is kept as the raw attribute text and is not split into individual modes.
        string supportedSubstitutionModes = null;
        XmlAttribute supporteSubstitutionModesAttr = itemNode.Attributes["SupportedSubstitutionModes"];
        if (supporteSubstitutionModesAttr != null)
        {
            supportedSubstitutionModes = supporteSubstitutionModesAttr.Value;
        }
        view["SupportedSubstitutionModes"] = supportedSubstitutionModes;

        #endregion

        #region MayIssueProcessAlarm

        bool mayIssueProcessAlarm = false;
        XmlAttribute mayIssueProcessAlarmAttr = itemNode.Attributes["MayIssueProcessAlarm"];
        if (mayIssueProcessAlarmAttr != null)
        {
            String strMayIssueProcessAlarm = mayIssueProcessAlarmAttr.Value;

            mayIssueProcessAlarm = (strMayIssueProcessAlarm == "true");
        }
        view["MayIssueProcessAlarm"] = mayIssueProcessAlarm;

        #endregion

        #region RequiredSchemaVersion

        // The default applies only when the attribute is absent. RequiredSchemaVersion="" stores
        // an empty string, not "V2.1".
        string requiredSchemaVersion = "V2.1";
        XmlAttribute requiredSchemaVersionAttr = itemNode.Attributes["RequiredSchemaVersion"];
        if (requiredSchemaVersionAttr != null)
        {
            requiredSchemaVersion = requiredSchemaVersionAttr.Value;
        }
        view["RequiredSchemaVersion"] = requiredSchemaVersion;

        #endregion

        #region FixedInSubSlots

        // The raw text is kept without parsing, so any list or range syntax in it reaches the view
        // as is.
        string fixedInSubslots = null;
        XmlAttribute fixedInSubslotsAttr = itemNode.Attributes["FixedInSubslots"];
        if (fixedInSubslotsAttr != null)
        {
            fixedInSubslots = fixedInSubslotsAttr.Value;
        }
        view["FixedInSubSlots"] = fixedInSubslots;

        #endregion




        #region IOData

        // SelectSingleNode returns only the first matching direct child, so any further IOData
        // elements are ignored. The same rule holds for each single-child section below.
        XmlNode ioDataNode = itemNode.SelectSingleNode("gsd:IOData", namespaceManager);
        if (ioDataNode != null)
        {
            JToken ioDataView = this.IODataXmlReader.ToView(ioDataNode, namespaceManager);
            if (ioDataView != null)
            {
                view["IOData"] = ioDataView;
            }
        }

        #endregion




        #region Data Record List

        // The RecordDataList reader may return null, for example for an element with nothing it
        // recognises; in that case the key is omitted.
        XmlNode recordDataListNode = itemNode.SelectSingleNode("gsd:RecordDataList", namespaceManager);
        if (recordDataListNode != null)
        {
            JToken recordDataListView = this.RecordDataListXmlReader.ToView(recordDataListNode, namespaceManager);
            if (recordDataListView != null)
            {
                view["RecordDataList"] = recordDataListView;
            }
        }

        #endregion




        #region 模块信息

        XmlNode moduleInfoNode = itemNode.SelectSingleNode("gsd:ModuleInfo", namespaceManager);
        if (moduleInfoNode != null)
        {
            JToken moduleInfoView = this.ModuleInfoXmlReader.ToView(moduleInfoNode, namespaceManager);
            if (moduleInfoView != null)
            {
                view["ModuleInfo"] = moduleInfoView;
            }
        }

        #endregion



        #region 图形

        // The Graphics wrapper itself is not stored. Its GraphicItemRef children become an array
        // placed directly under the Graphics key. A Graphics element with no references adds no
        // key.
        XmlNode graphicsNode = itemNode.SelectSingleNode("gsd:Graphics", namespaceManager);
        if (graphicsNode != null)
        {
            XmlNodeList graphicItemRefList = graphicsNode.SelectNodes("gsd:GraphicItemRef", namespaceManager);
            if (graphicItemRefList != null && graphicItemRefList.Count > 0)
            {
                JArray graphicsViewList = this.GraphicItemReferenceXmlReader.ToView(graphicItemRefList, namespaceManager);
                if (graphicsViewList != null && graphicsViewList.Count > 0)
                {
                    view["Graphics"] = graphicsViewList;
                }
            }
        }

        #endregion



        #region IsochroneMode

        XmlNode isochroneModeNode = itemNode.SelectSingleNode("gsd:IsochroneMode", namespaceManager);
        if (isochroneModeNode != null)
        {
            JToken isochroneModeView = this.IsochroneModeXmlReader.ToView(isochroneModeNode, namespaceManager);
            if (isochroneModeView != null)
            {
                view["IsochroneMode"] = isochroneModeView;
            }
        }

        #endregion



        #region SlotCluster

        // The delegate is GSDSlotClusterXmlReaderImpl, which never returns null. Any SlotCluster
        // element therefore produces a key, even when both of its attributes are missing.
        XmlNode slotClusterNode = itemNode.SelectSingleNode("gsd:SlotCluster", namespaceManager);
        if (slotClusterNode != null)
        {
            JToken slotClusterView = this.SlotClusterXmlReader.ToView(slotClusterNode, namespaceManager);
            if (slotClusterView != null)
            {
                view["SlotCluster"] = slotClusterView;
            }
        }

        #endregion



        #region PROFIenergy

        XmlNode profiEnergyNode = itemNode.SelectSingleNode("gsd:PROFIenergy", namespaceManager);
        if (profiEnergyNode != null)
        {
            JToken energyView = this.EnergyXmlReader.ToView(profiEnergyNode, namespaceManager);
            if (energyView != null)
            {
                view["PROFIenergy"] = energyView;
            }
        }

        #endregion




        #region 报告系统事件

        // The ReportingSystemEvents wrapper is flattened: the key holds the observer array itself.
        // The obsolete reader instead nests that array under ObserverList inside an object.
        XmlNode reportingSystemEventsNode = itemNode.SelectSingleNode("gsd:ReportingSystemEvents", namespaceManager);
        if (reportingSystemEventsNode != null)
        {
            XmlNodeList observerNodeList = reportingSystemEventsNode.SelectNodes("gsd:Observer", namespaceManager);
            if (observerNodeList != null && observerNodeList.Count > 0)
            {
                JArray observerViewList = this.ObserverXmlReader.ToView(observerNodeList, namespaceManager);
                if (observerViewList != null && observerViewList.Count > 0)
                {
                    view["ReportingSystemEvents"] = observerViewList;
                }
            }
        }

        #endregion




        log.Debug("转化完成");

        return view;
    }
}














/// <summary>
/// 子槽项 XML阅读器实现。
/// </summary>
[AppService(Name = "GSDSubslotItemXmlReader", Type = typeof(IGSDSubslotItemXmlReader))]
public class GSDSubslotItemXmlReaderImpl : IGSDSubslotItemXmlReader
{
    private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();




    /// <summary>
    /// Items are converted one by one in document order. The single-item overload never returns
    /// null, so the result is null only when the input list is null or has no nodes.
    /// </summary>
    public JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager)
    {
        log.Debug("将子槽项节点列表转化为子槽项视图列表...");


        JArray itemViewList = null;
        if (itemNodeList != null && itemNodeList.Count > 0)
        {
            itemViewList = new JArray();
            foreach (XmlNode itemNode in itemNodeList)
            {
                JToken itemView = this.ToView(itemNode, namespaceManager);
                if (itemView != null)
                {
                    itemViewList.Add(itemView);
                }
            }
        }


        log.Debug("转化完成");

        if (itemViewList != null && itemViewList.Count > 0)
        {
            return itemViewList;
        }

        return null;
    }

    /// <summary>
    /// Both attributes are written as strings or null. SubslotNumber is not parsed, so "1" and "01"
    /// stay distinct values.
    /// </summary>
    public JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager)
    {
        log.Debug("将子槽项节点转化为子槽项视图...");

        JToken view = new JObject();




        #region SubSlotNumber

        string subslotNumber = null;
        XmlAttribute subslotNumberAttr = itemNode.Attributes["SubslotNumber"];
        if (subslotNumberAttr != null)
        {
            subslotNumber = subslotNumberAttr.Value;
        }
        view["SubSlotNumber"] = subslotNumber;

        #endregion




        #region TextId

        string textId = null;
        XmlAttribute textIdAttr = itemNode.Attributes["TextId"];
        if (textIdAttr != null)
        {
            textId = textIdAttr.Value;
        }
        view["TextId"] = textId;

        #endregion




        log.Debug("转化完成");

        return view;
    }
}
















/// <summary>
/// 系统定义子模块列表 XML阅读器实现。
/// </summary>
[AppService(Name = "GSDSystemDefinedSubmoduleListXmlReader", Type = typeof(IGSDSystemDefinedSubmoduleListXmlReader))]
public class GSDSystemDefinedSubmoduleListXmlReaderImpl : IGSDSystemDefinedSubmoduleListXmlReader
{
    private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();





    [AppResource("GSDInterfaceSubmoduleItemXmlReader")]
    public IGSDInterfaceSubmoduleItemXmlReader InterfaceSubmoduleItemXmlReader;

    [AppResource("GSDPortSubmoduleItemXmlReader")]
    public IGSDPortSubmoduleItemXmlReader PortSubmoduleItemXmlReader;




    /// <summary>
    /// Interface items are read before port items, and each list goes to its own injected reader. A
    /// list key appears only when matching children exist and the reader returns a non-empty array.
    /// Without either list the result is an empty JObject.
    /// </summary>
    public JToken ToView(XmlNode listNode, XmlNamespaceManager namespaceManager)
    {
        log.Debug("将系统定义子模块列表节点转化为系统定义子模块列表视图...");


        JToken view = new JObject();





        #region 接口子模块项列表

        // Only direct InterfaceSubmoduleItem children are matched; items nested elsewhere in the
        // list node are not seen.
        XmlNodeList ifaceSubmoduleItemNodeList =  listNode.SelectNodes("gsd:InterfaceSubmoduleItem", namespaceManager);
        if (ifaceSubmoduleItemNodeList != null && ifaceSubmoduleItemNodeList.Count > 0)
        {
            JArray ifaceSubmoduleItemViewList = this.InterfaceSubmoduleItemXmlReader.ToView(ifaceSubmoduleItemNodeList, namespaceManager);
            if (ifaceSubmoduleItemViewList != null && ifaceSubmoduleItemViewList.Count > 0)
            {
                view["InterfaceSubmoduleItemList"] = ifaceSubmoduleItemViewList;
            }
        }

        #endregion




        #region 端口子模块项列表

        // Port items are handled separately from interface items, so mixed ordering of the two
        // element kinds in the XML is not preserved in the view.
        XmlNodeList portSubmoduleItemNodeList = listNode.SelectNodes("gsd:PortSubmoduleItem", namespaceManager);
        if (portSubmoduleItemNodeList != null && portSubmoduleItemNodeList.Count > 0)
        {
            JArray portSubmoduleItemViewList = this.PortSubmoduleItemXmlReader.ToView(portSubmoduleItemNodeList, namespaceManager);
            if (portSubmoduleItemViewList != null && portSubmoduleItemViewList.Count > 0)
            {
                view["PortSubmoduleItemList"] = portSubmoduleItemViewList;
            }
        }

        #endregion



        log.Debug("转化完成");

        return view;
    }
}
















/// <summary>
/// DCP固件单次信号单元 XML阅读器实现。
/// </summary>
[AppService(Name = "GSDDCPFlashOnceSignalUnitXmlReader", Type = typeof(IGSDDCPFlashOnceSignalUnitXmlReader))]
public class GSDDCPFlashOnceSignalUnitXmlReaderImpl : IGSDDCPFlashOnceSignalUnitXmlReader
{
    private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();




    /// <summary>
    /// Only TextId is read. The key is always present and is null when the attribute is missing, so
    /// the view is never empty.
    /// </summary>
    public JToken ToView(XmlNode unitNode, XmlNamespaceManager namespaceManager)
    {
        log.Debug("将DCP固件单次信号单元节点转化为DCP固件单次信号单元视图...");


        JToken view = new JObject();





        #region TextId

        string textId = null;
        XmlAttribute textIdAttribute = unitNode.Attributes["TextId"];
        if (textIdAttribute != null)
        {
            textId = textIdAttribute.Value;
        }
        view["TextId"] = textId;

        #endregion



        log.Debug("转化完成");

        return view;
    }
}
















/// <summary>
/// 互连 XML阅读器实现。
/// </summary>
[AppService(Name = "GSDInterconnectionXmlReader", Type = typeof(IGSDInterconnectionXmlReader))]
public class GSDInterconnectionXmlReaderImpl : IGSDInterconnectionXmlReader
{
    private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();




    /// <summary>
    /// Both values are copied as raw strings. MaxMRP_InterconnInstances is not parsed into a
    /// number, so "2" is stored as the text "2". A missing attribute stores JSON null under the
    /// key.
    /// </summary>
    public JToken ToView(XmlNode interconnectionNode, XmlNamespaceManager namespaceManager)
    {
        log.Debug("将互连节点转化为互连视图...");


        JToken view = new JObject();




        #region SupportedMRPInterconnRole

        string supportedMRPInterconnRole = null;
        // Attribute lookup by name is case-sensitive and uses the unprefixed name, so the
        // underscore form in the XML must match exactly.
        XmlAttribute supportedMRPInterconnRoleAttribute = interconnectionNode.Attributes["SupportedMRP_InterconnRole"];
        if (supportedMRPInterconnRoleAttribute != null)
        {
            supportedMRPInterconnRole = supportedMRPInterconnRoleAttribute.Value;
        }
        view["SupportedMRPInterconnRole"] = supportedMRPInterconnRole;

        #endregion




        #region MaxMRPInterconnInstances

        string maxMRRInterconnInstances = null;
        XmlAttribute maxMRRInterconnInstancesAttribute = interconnectionNode.Attributes["MaxMRP_InterconnInstances"];
        if (maxMRRInterconnInstancesAttribute != null)
        {
            maxMRRInterconnInstances = maxMRRInterconnInstancesAttribute.Value;
        }
        view["MaxMRPInterconnInstances"] = maxMRRInterconnInstances;

        #endregion


        log.Debug("转化完成");

        return view;
    }
}
















/// <summary>
/// 接口子模块全局 XML阅读器实现。
/// </summary>
[AppService(Name = "GSDInterfaceSubmoduleGeneralXmlReader", Type = typeof(IGSDInterfaceSubmoduleGeneralXmlReader))]
public class GSDInterfaceSubmoduleGeneralXmlReaderImpl : IGSDInterfaceSubmoduleGeneralXmlReader
{
    private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();




    /// <summary>
    /// This is the DCP flash reader defined in this file. Because that reader always returns an
    /// object, the null check below never drops a found unit.
    /// </summary>
    [AppResource("GSDDCPFlashOnceSignalUnitXmlReader")]
    public IGSDDCPFlashOnceSignalUnitXmlReader DCPFlashOnceSignalUnitXmlReader;




    /// <summary>
    /// Only the first DCP_FlashOnceSignalUnit child is read. Without one the result is an empty
    /// JObject, never null.
    /// </summary>
    public JToken ToView(XmlNode generalNode, XmlNamespaceManager namespaceManager)
    {
        log.Debug("将接口子模块全局节点转化为接口子模块全局视图...");


        JToken view = new JObject();





        #region DCPFlashOnceSignalUnit

        XmlNode unitNode = generalNode.SelectSingleNode("gsd:DCP_FlashOnceSignalUnit", namespaceManager);
        if (unitNode != null)
        {
            JToken unitView = this.DCPFlashOnceSignalUnitXmlReader.ToView(unitNode, namespaceManager);
            if (unitView != null)
            {
                view["DCPFlashOnceSignalUnit"] = unitView;
            }
        }

        #endregion


        log.Debug("转化完成");

        return view;
    }
}
