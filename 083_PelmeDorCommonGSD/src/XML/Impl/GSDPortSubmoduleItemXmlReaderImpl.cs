/*
 * Converts GSD port submodule item elements into JSON objects, either one at a time or as an
 * array, where the list overload calls the single-node overload once per element, in order. The
 * single-node path copies 22 attributes: 13 stay raw strings and 9 are reduced to booleans. It
 * then attaches a nested MAU type list and module info, each produced by its own injected reader.
 * Several keys differ from their XML attribute names, so searching the output by XML name will
 * miss them. A missing attribute yields null or false, and the returned object is never null.
 */
using System;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using NLog;

using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl
{
    #region GSD 端口子模块项节点转视图接口实现类

    /// <summary>
    /// GSD 端口子模块项节点转视图接口实现类
    /// </summary>
    [AppService(Name="GSDPortSubmoduleItemXmlReader",Type=typeof(IGSDPortSubmoduleItemXmlReader))]
    public class GSDPortSubmoduleItemXmlReaderImpl : IGSDPortSubmoduleItemXmlReader
    {
        /// <summary>
        /// 日志记录器
        /// </summary>
        static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// GSD MAU 类型列表节点转视图接口
        /// </summary>
        [AppResource("GSDMAUTypeListXmlReader")]
        public IGSDMAUTypeListXmlReader MAUTypeListXmlReader;

        /// <summary>
        /// GSD 模块信息节点转视图接口
        /// </summary>
        [AppResource("GSDModuleInfoXmlReader")]
        public IGSDModuleInfoXmlReader ModuleInfoXmlReader;
        
        /// <summary>
        /// 将 GSD 端口子模块项节点列表转化为 GSD 端口子模块项视图列表
        /// </summary>
        /// <param name="itemNodeList">GSD 端口子模块项节点列表</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>转换结果</returns>
        public JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将端口子模块项节点列表转化为端口子模块项视图列表...");

            // Null or empty input, or input that produces no entries, returns null rather than an
            // empty array.
            JArray subModuleItemArray = null;
            if ((itemNodeList != null) && (itemNodeList.Count > 0))
            {
                subModuleItemArray = new JArray();
                foreach (XmlNode itemNode in itemNodeList)
                {
                    // Each node gives one entry, in document order, since the single-node overload
                    // builds a fresh object every time.
                    JToken subModuleItem = this.ToView(itemNode, namespaceManager);
                    if (subModuleItem != null)
                        subModuleItemArray.Add(subModuleItem);
                }
            }

            log.Debug("转化完成");

            if ((subModuleItemArray != null) && (subModuleItemArray.Count > 0))
                return subModuleItemArray;
            else
                return null;
        }

        /// <summary>
        /// 将 GSD 端口子模块项节点转化为 GSD 端口子模块项视图
        /// </summary>
        /// <param name="itemNode">GSD 端口子模块项节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>转换结果</returns>
        public JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将端口子模块项节点转化为端口子模块项视图...");

            // itemNode must be an element node, because its Attributes collection is indexed
            // directly, without a null check.
            JToken subModuleItemView = new JObject();

            string gsdId = null;
            XmlAttribute idAttribute = itemNode.Attributes["ID"];
            if (idAttribute != null)
                gsdId = idAttribute.Value;
            // ID is stored under GSDId, and SubmoduleIdentNumber below is stored under
            // SubModuleIdentNumber. Both stay as raw text and are not converted to numbers.
            subModuleItemView["GSDId"] = gsdId;

            string subModuleIdentNumber = null;
            XmlAttribute identNumberAttribute = itemNode.Attributes["SubmoduleIdentNumber"];
            if (identNumberAttribute != null)
                subModuleIdentNumber = identNumberAttribute.Value;
            subModuleItemView["SubModuleIdentNumber"] = subModuleIdentNumber;

            string mauType = null;
            XmlAttribute typeAttribute = itemNode.Attributes["MAUType"];
            if (typeAttribute != null)
                mauType = typeAttribute.Value;
            // MAUType and MAUTypes are copied as two separate raw strings. The list form is not
            // split into values here, and both are independent of the nested MAUTypeList element
            // read further down.
            subModuleItemView["MAUType"] = mauType;

            string mauTypes = null;
            XmlAttribute typesAttribute = itemNode.Attributes["MAUTypes"];
            if (typesAttribute != null)
                mauTypes = typesAttribute.Value;
            subModuleItemView["MAUTypes"] = mauTypes;

            string fiberOpticTypes = null;
            XmlAttribute opticTypesAttribute = itemNode.Attributes["FiberOpticTypes"];
            if (opticTypesAttribute != null)
                fiberOpticTypes = opticTypesAttribute.Value;
            subModuleItemView["FiberOpticTypes"] = fiberOpticTypes;

            // The delay values are strings and are not parsed, so their units and number format
            // are whatever the attribute holds.
            string maxPortTxDelay = null;
            XmlAttribute delayTxAttribute = itemNode.Attributes["MaxPortTxDelay"];
            if (delayTxAttribute != null)
                maxPortTxDelay = delayTxAttribute.Value;
            subModuleItemView["MaxPortTxDelay"] = maxPortTxDelay;

            string maxPortRxDelay = null;
            XmlAttribute delayRxAttribute = itemNode.Attributes["MaxPortRxDelay"];
            if (delayRxAttribute != null)
                maxPortRxDelay = delayRxAttribute.Value;
            subModuleItemView["MaxPortRxDelay"] = maxPortRxDelay;

            // PortDeactivationSupported and LinkStateDiagnosisCapability stay strings (null when
            // absent) rather than booleans, so a consumer sees "true" as text, not as the JSON
            // literal true.
            string portDeactivationSupported = null;
            XmlAttribute deactivationAttribute = itemNode.Attributes["PortDeactivationSupported"];
            if (deactivationAttribute != null)
                portDeactivationSupported = deactivationAttribute.Value;
            subModuleItemView["PortDeactivationSupported"] = portDeactivationSupported;

            string linkStateDiagnosisCapability = null;
            XmlAttribute diagnosisAttribute = itemNode.Attributes["LinkStateDiagnosisCapability"];
            if (diagnosisAttribute != null)
                linkStateDiagnosisCapability = diagnosisAttribute.Value;
            subModuleItemView["LinkStateDiagnosisCapability"] = linkStateDiagnosisCapability;

            // From here on, each flag is true only for the exact, case-sensitive text "true".
            // "True", "1", an empty value or a missing attribute all give false, and the key is
            // always written.
            bool powerBudgetControlSupported = false;
            XmlAttribute powerBudgetAttribute = itemNode.Attributes["PowerBudgetControlSupported"];
            if (powerBudgetAttribute != null)
            {
                string powerBudgetStr = powerBudgetAttribute.Value;
                powerBudgetControlSupported = (powerBudgetStr == "true");
            }
            subModuleItemView["PowerBudgetControlSupported"] = powerBudgetControlSupported;

            bool supportsRingportConfig = false;
            XmlAttribute ringportSupportsAttribute = itemNode.Attributes["SupportsRingportConfig"];
            if (ringportSupportsAttribute != null)
            {
                string ringportSupportsStr = ringportSupportsAttribute.Value;
                supportsRingportConfig = (ringportSupportsStr == "true");
            }
            subModuleItemView["SupportsRingportConfig"] = supportsRingportConfig;

            bool isDefaultRingport = false;
            XmlAttribute ringportDefaultAttribute = itemNode.Attributes["IsDefaultRingport"];
            if (ringportDefaultAttribute != null)
            {
                string ringportDefaultStr = ringportDefaultAttribute.Value;
                isDefaultRingport = (ringportDefaultStr == "true");
            }
            subModuleItemView["IsDefaultRingport"] = isDefaultRingport;

            bool supportsMrpInterconnPortConfig = false;
            // The XML name SupportsMRP_InterconnPortConfig loses its underscore in the key
            // SupportsMRPInterconnPortConfig.
            XmlAttribute mrpInterconnSupportsAttribute = itemNode.Attributes["SupportsMRP_InterconnPortConfig"];
            if (mrpInterconnSupportsAttribute != null)
            {
                string mrpInterconnSupportsStr = mrpInterconnSupportsAttribute.Value;
                supportsMrpInterconnPortConfig = (mrpInterconnSupportsStr == "true");
            }
            subModuleItemView["SupportsMRPInterconnPortConfig"] = supportsMrpInterconnPortConfig;

            bool parameterizationDisallowed = false;
            XmlAttribute disallowedAttribute = itemNode.Attributes["ParameterizationDisallowed"];
            if (disallowedAttribute != null)
            {
                string disallowedStr = disallowedAttribute.Value;
                parameterizationDisallowed = (disallowedStr == "true");
            }
            subModuleItemView["ParameterizationDisallowed"] = parameterizationDisallowed;

            // Writeable_IM_Records is stored as raw text under WriteableIMRecords, while the next
            // attribute, IM5_Supported, becomes the boolean key IM5Supported.
            string writeableIM =  null;
            XmlAttribute writeableIMAttribute = itemNode.Attributes["Writeable_IM_Records"];
            if (writeableIMAttribute != null)
                writeableIM = writeableIMAttribute.Value;
            subModuleItemView["WriteableIMRecords"] = writeableIM;

            bool im5Supported = false;
            XmlAttribute im5SupportedAttribute = itemNode.Attributes["IM5_Supported"];
            if (im5SupportedAttribute != null)
            {
                string im5SupportedStr = im5SupportedAttribute.Value;
                im5Supported = (im5SupportedStr == "true");
            }
            subModuleItemView["IM5Supported"] = im5Supported;

            bool checkMAUTypeSupported = false;
            XmlAttribute checkTypeSupportedAttribute = itemNode.Attributes["CheckMAUTypeSupported"];
            if (checkTypeSupportedAttribute != null)
            {
                string checkTypeSupportedStr = checkTypeSupportedAttribute.Value;
                checkMAUTypeSupported = (checkTypeSupportedStr == "true");
            }
            subModuleItemView["CheckMAUTypeSupported"] = checkMAUTypeSupported;

            bool checkMAUTypeDifferenceSupported = false;
            XmlAttribute checkTypeDifferenceSupportedAttribute = itemNode.Attributes["CheckMAUTypeDifferenceSupported"];
            if (checkTypeDifferenceSupportedAttribute != null)
            {
                string checkTypeDifferenceSupportedStr = checkTypeDifferenceSupportedAttribute.Value;
                checkMAUTypeDifferenceSupported = (checkTypeDifferenceSupportedStr == "true");
            }
            subModuleItemView["CheckMAUTypeDifferenceSupported"] = checkMAUTypeDifferenceSupported;

            bool shortPreamble100MBitSupported = false;
            XmlAttribute preambleAttribute = itemNode.Attributes["ShortPreamble100MBitSupported"];
            if (preambleAttribute != null)
            {
                string preambleStr = preambleAttribute.Value;
                shortPreamble100MBitSupported = (preambleStr == "true");
            }
            subModuleItemView["ShortPreamble100MBitSupported"] = shortPreamble100MBitSupported;

            // RequiredSchemaVersion is copied as text and is not compared against anything here.
            string requiredSchemaVersion = null;
            XmlAttribute requiredVersionAttribute = itemNode.Attributes["RequiredSchemaVersion"];
            if (requiredVersionAttribute != null)
                requiredSchemaVersion = requiredVersionAttribute.Value;
            subModuleItemView["RequiredSchemaVersion"] = requiredSchemaVersion;

            // SubslotNumber is stored under SubSlotNumber, again as unparsed text.
            string subSlotNumber = null;
            XmlAttribute slotAttribute = itemNode.Attributes["SubslotNumber"];
            if (slotAttribute != null)
                subSlotNumber = slotAttribute.Value;
            subModuleItemView["SubSlotNumber"] = subSlotNumber;

            string textId = null;
            XmlAttribute textIdAttribute = itemNode.Attributes["TextId"];
            if (textIdAttribute != null)
                textId = textIdAttribute.Value;
            subModuleItemView["TextId"] = textId;

            // Only the first direct MAUTypeList child is used. The "gsd" prefix must be mapped in
            // namespaceManager, otherwise the XPath selection throws.
            XmlNode mauTypeListNode = itemNode.SelectSingleNode("gsd:MAUTypeList", namespaceManager);
            if (mauTypeListNode != null)
            {
                // For an element that is present, the MAU type list reader always returns an
                // object. So MAUTypeList appears whenever the element exists, even with no items;
                // in that case the inner object simply has no MAUTypeItemList key.
                JToken mauTypeList = this.MAUTypeListXmlReader.ToView(mauTypeListNode, namespaceManager);
                if (mauTypeList != null)
                    subModuleItemView["MAUTypeList"] = mauTypeList;
            }

            // ModuleInfo is converted by a separately injected reader, and the key is added only
            // when that reader returns a non-null value.
            XmlNode moduleInfoNode = itemNode.SelectSingleNode("gsd:ModuleInfo", namespaceManager);
            if (moduleInfoNode != null)
            {
                // Each reader is used only when its child element exists, so both must be injected
                // before any item containing those elements is converted.
                JToken moduleInfoView = this.ModuleInfoXmlReader.ToView(moduleInfoNode, namespaceManager);
                if (moduleInfoView != null)
                    subModuleItemView["ModuleInfo"] = moduleInfoView;
            }

            log.Debug("转化完成");

            // The result holds all 22 attribute keys plus up to two nested objects.
            return subModuleItemView;
        }
    }

    #endregion
}
