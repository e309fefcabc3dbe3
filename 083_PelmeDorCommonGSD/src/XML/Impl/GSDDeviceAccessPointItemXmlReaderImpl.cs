/*
 * Converts device access point elements of a GSD XML document into JSON objects for later use as
 * views. The list overload walks the nodes and hands each one to the single-node overload on the
 * same instance. That overload first copies the element's attributes into fixed JSON keys, filling
 * defaults or null for missing ones. It then finds known child elements and passes each to an
 * injected reader, which produces the nested JSON. The device access point list reader below feeds
 * its DeviceAccessPointItem nodes into the list overload, so both readers share the same namespace
 * manager and its "gsd" prefix.
 */
using System;
using Mimevan.Tools.Bus.Local;
using NLog;
using System.Xml;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.GSD.XML.Impl
{
    /// <summary>
    /// GSD设备接入点项XML读取器实现类。
    /// </summary>
    /// <version>2014-10-21</version>
    [AppService(Name = "GSDDeviceAccessPointItemXmlReader", Type = typeof(IGSDDeviceAccessPointItemXmlReader))]
    public class GSDDeviceAccessPointItemXmlReaderImpl : IGSDDeviceAccessPointItemXmlReader
    {
        /// <summary>
        /// 日志输出对象。
        /// </summary>
        /// <version>2014-10-21</version>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// GSD模块信息XML读取器对象。
        /// </summary>
        /// <version>2014-10-21</version>
        [AppResource("GSDModuleInfoXmlReader")]
        public IGSDModuleInfoXmlReader ModuleInfoXmlReader;

        /// <summary>
        /// GSD认证信息XML读取器对象。
        /// </summary>
        /// <version>2014-10-21</version>
        [AppResource("GSDCertificationInfoXmlReader")]
        public IGSDCertificationInfoXmlReader CertificationInfoXmlReader;
        
        /// <summary>
        /// GSD子槽项XML读取器对象。
        /// </summary>
        /// <version>2014-10-21</version>
        [AppResource("GSDSubslotItemXmlReader")]
        public IGSDSubslotItemXmlReader SubslotItemXmlReader;

        /// <summary>
        /// GSD输入输出配置数据XML读取器对象。
        /// </summary>
        /// <version>2014-10-21</version>
        [AppResource("GSDIOConfigDataXmlReader")]
        public IGSDIOConfigDataXmlReader IOConfigDataXmlReader;
        
        /// <summary>
        /// GSD模块项引用XML读取器对象。
        /// </summary>
        /// <version>2014-10-21</version>
        [AppResource("GSDModuleItemReferenceXmlReader")]
        public IGSDModuleItemReferenceXmlReader ModuleItemReferenceXmlReader;
        
        /// <summary>
        /// GSD请求XML读取器对象。
        /// </summary>
        /// <version>2014-10-21</version>
        [AppResource("GSDRequestXmlReader")]
        public IGSDRequestXmlReader RequestXmlReader;
        
        /// <summary>
        /// GSD虚拟子模块项XML读取器对象。
        /// </summary>
        /// <version>2014-10-21</version>
        [AppResource("GSDVirtualSubmoduleItemXmlReader")]
        public IGSDVirtualSubmoduleItemXmlReader VirtualSubmoduleItemXmlReader;

        /// <summary>
        /// GSD系统定义的子模块列表XML读取器对象。
        /// </summary>
        /// <version>2014-10-21</version>
        [AppResource("GSDSystemDefinedSubmoduleListXmlReader")]
        public IGSDSystemDefinedSubmoduleListXmlReader SystemDefinedSubmoduleListXmlReader;
        
        /// <summary>
        /// GSD图形项引用XML读取器对象。
        /// </summary>
        /// <version>2014-10-21</version>
        [AppResource("GSDGraphicItemReferenceXmlReader")]
        public IGSDGraphicItemReferenceXmlReader GraphicItemReferenceXmlReader;
        
        /// <summary>
        /// GSD资产管理XML读取器对象。
        /// </summary>
        /// <version>2014-10-21</version>
        [AppResource("GSDAssetManagementXmlReader")]
        public IGSDAssetManagementXmlReader AssetManagementXmlReader;
        
        /// <summary>
        /// GSD应用关系XML读取器对象。
        /// </summary>
        /// <version>2014-10-21</version>
        [AppResource("GSDApplicationRelationsXmlReader")]
        public IGSDApplicationRelationsXmlReader ApplicationRelationsXmlReader;
        
        /// <summary>
        /// GSD系统冗余XML读取器对象。
        /// </summary>
        /// <version>2014-10-21</version>
        [AppResource("GSDSystemRedundancyXmlReader")]
        public IGSDSystemRedundancyXmlReader SystemRedundancyXmlReader;
        
        /// <summary>
        /// GSD子模块项引用XML读取器对象。
        /// </summary>
        /// <version>2014-10-21</version>
        [AppResource("GSDSubmoduleItemReferenceXmlReader")]
        public IGSDSubmoduleItemReferenceXmlReader SubmoduleItemReferenceXmlReader;

        /// <summary>
        /// GSD槽项XML读取器对象。
        /// </summary>
        /// <version>2014-10-21</version>
        [AppResource("GSDSlotItemXmlReader")]
        public IGSDSlotItemXmlReader SlotItemXmlReader;
        
        /// <summary>
        /// GSD槽组XML读取器对象。
        /// </summary>
        /// <version>2014-10-21</version>
        [AppResource("GSDSlotGroupXmlReader")]
        public IGSDSlotGroupXmlReader SlotGroupXmlReader;
        
        /// <summary>
        /// GSD现场总线集成槽XML读取器对象。
        /// </summary>
        /// <version>2014-10-21</version>
        [AppResource("GSDFieldbusIntegrationSlotsXmlReader")]
        public IGSDFieldbusIntegrationSlotsXmlReader FieldbusIntegrationSlotsXmlReader;

        /// <summary>
        /// 将源节点列表转化为目标视图列表。
        /// </summary>
        /// <param name="itemNodeList">表示设备接入点项节点列表。</param>
        /// <param name="namespaceManager">XML命名空间管理器对象。</param>
        /// <return>返回转化后的设备接入点项视图列表。</return>
        /// <version>2014-10-21</version>
        public JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager)
        {
            // The result is built in one pass over the nodes, in document order, and the empty
            // case is folded into null at the end.
            log.Debug("将设备接入点项节点列表转化为设备接入点项视图列表...");
            // viewList stays null when there is nothing to convert, so the final check returns
            // null without allocating anything.
            JArray viewList = null;
            // The Count test makes an empty XmlNodeList behave the same as a null one.
            if (itemNodeList != null && itemNodeList.Count>0)
            {
                viewList = new JArray();
                foreach (XmlNode itemNode in itemNodeList)
                {
                    // Each node is converted by the single-node overload below. The namespace
                    // manager is passed through unchanged, because the child XPath queries depend
                    // on its "gsd" prefix.
                    JToken item = ToView(itemNode, namespaceManager);
                    // A null item is skipped instead of being stored as a JSON null, so the array
                    // holds only converted objects.
                    if (item != null)
                    {
                        viewList.Add(item);
                    }
                }
            }
            log.Debug("转化完成");
            // An array that ends up with no entries is returned as null, not as []. For example,
            // three input nodes give an array of three, but zero nodes give null. Callers in this
            // document therefore test both null and Count before they store the result.
            if (viewList != null && viewList.Count > 0)
            {
                return viewList;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 将源节点转化为目标视图。
        /// </summary>
        /// <param name="itemNode">表示设备接入点项节点。</param>
        /// <param name="namespaceManager">XML命名空间管理器对象。</param>
        /// <return>返回转化后的设备接入点项视图。</return>
        /// <version>2014-10-21</version>
        public JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager)
        {
            // itemNode must not be null, because its Attributes are read straight away. As shown,
            // the method always returns an object, even for an element with no attributes and no
            // children.
            log.Debug("将设备接入点项节点转化为设备接入点项视图...");
            JToken dapItem = new JObject();
            
            //day1.200 如果XML节点属性值存在，则直接转化为视图属性值。
            string gsdId = null;
            // The attribute collection is looked up by exact, case-sensitive name. A missing
            // attribute gives null, and the JSON key is then renamed from ID to GSDId.
            XmlAttribute gsdIdAttribute = itemNode.Attributes["ID"];
            if (gsdIdAttribute != null)
            {
                gsdId = gsdIdAttribute.Value;
            }
            // The key is written even when the attribute is absent, with a null value, so every
            // attribute key appears in every item object.
            dapItem["GSDId"] = gsdId;
            // ModuleIdentNumber is copied as raw text and is not parsed, so a number written in
            // hexadecimal keeps its exact spelling in the view.
            string moduleIdentNumber = null;
            XmlAttribute moduleIdentNumberAttribute = itemNode.Attributes["ModuleIdentNumber"];
            if (moduleIdentNumberAttribute != null)
            {
                moduleIdentNumber = moduleIdentNumberAttribute.Value;
            }
            dapItem["ModuleIdentNumber"] = moduleIdentNumber;
            // XML names with underscores are stored without them, so PNIO_Version becomes
            // PNIOVersion. The same rule is applied to the other underscored attributes below.
            string pnioVersion = null;
            XmlAttribute pnioVersionAttribute = itemNode.Attributes["PNIO_Version"];
            if (pnioVersionAttribute != null)
            {
                pnioVersion = pnioVersionAttribute.Value;
            }
            dapItem["PNIOVersion"] = pnioVersion;
            // The slot range text is stored as written. It is not expanded into numbers or checked
            // against AllowedInSlots or FixedInSlots.
            string physicalSlots = null;
            XmlAttribute physicalSlotsAttribute = itemNode.Attributes["PhysicalSlots"];
            if (physicalSlotsAttribute != null)
            {
                physicalSlots = physicalSlotsAttribute.Value;
            }
            dapItem["PhysicalSlots"] = physicalSlots;
            // MinDeviceInterval stays a string with no default, so an absent attribute shows up as
            // null and not as zero.
            string minDeviceInterval = null;
            XmlAttribute minDeviceIntervalAttribute = itemNode.Attributes["MinDeviceInterval"];
            if (minDeviceIntervalAttribute != null)
            {
                minDeviceInterval = minDeviceIntervalAttribute.Value;
            }
            dapItem["MinDeviceInterval"] = minDeviceInterval;
            string implementationType = null;
            XmlAttribute implementationTypeAttribute = itemNode.Attributes["ImplementationType"];
            if (implementationTypeAttribute != null)
            {
                implementationType = implementationTypeAttribute.Value;
            }
            dapItem["ImplementationType"] = implementationType;
            string dnsCompatibleName = null;
            XmlAttribute dnsCompatibleNameAttribute = itemNode.Attributes["DNS_CompatibleName"];
            if (dnsCompatibleNameAttribute != null)
            {
                dnsCompatibleName = dnsCompatibleNameAttribute.Value;
            }
            dapItem["DNSCompatibleName"] = dnsCompatibleName;
            // AllowedInSlots and FixedInSlots are each copied independently as text, with no check
            // that one lies within the other.
            string allowedInSlots = null;
            XmlAttribute allowedInSlotsAttribute = itemNode.Attributes["AllowedInSlots"];
            if (allowedInSlotsAttribute != null)
            {
                allowedInSlots = allowedInSlotsAttribute.Value;
            }
            dapItem["AllowedInSlots"] = allowedInSlots;
            string fixedInSlots = null;
            XmlAttribute fixedInSlotsAttribute = itemNode.Attributes["FixedInSlots"];
            if (fixedInSlotsAttribute != null)
            {
                fixedInSlots = fixedInSlotsAttribute.Value;
            }
            dapItem["FixedInSlots"] = fixedInSlots;
            string objectUUIDLocalIndex = null;
            XmlAttribute objectUUIDLocalIndexAttribute = itemNode.Attributes["ObjectUUID_LocalIndex"];
            if (objectUUIDLocalIndexAttribute != null)
            {
                objectUUIDLocalIndex = objectUUIDLocalIndexAttribute.Value;
            }
            dapItem["ObjectUUIDLocalIndex"] = objectUUIDLocalIndex;
            // The default applies only when the attribute is missing. An attribute that is present
            // but empty stores the empty string, not "V1.0".
            string requiredSchemaVersion = "V1.0";
            XmlAttribute requiredSchemaVersionAttribute = itemNode.Attributes["RequiredSchemaVersion"];
            if (requiredSchemaVersionAttribute != null)
            {
                requiredSchemaVersion = requiredSchemaVersionAttribute.Value;
            }
            dapItem["RequiredSchemaVersion"] = requiredSchemaVersion;
            // Boolean attributes use an exact, case-sensitive comparison with "true". The values
            // "True", "1" and " true" all produce false.
            bool multipleWriteSupported = false;
            XmlAttribute multipleWriteSupportedAttribute = itemNode.Attributes["MultipleWriteSupported"];
            if (multipleWriteSupportedAttribute != null)
            {
                string multipleWriteSupportedValue = multipleWriteSupportedAttribute.Value;
                multipleWriteSupported = multipleWriteSupportedValue == "true";
            }
            dapItem["MultipleWriteSupported"] = multipleWriteSupported;
            // This flag defaults to true when the attribute is absent. Any value other than
            // exactly "true" turns it off, so IOXS_Required="1" stores false while a missing
            // attribute stores true.
            bool ioxsRequired = true;
            XmlAttribute ioxsRequiredAttribute = itemNode.Attributes["IOXS_Required"];
            if (ioxsRequiredAttribute != null)
            {
                string ioxsRequiredValue = ioxsRequiredAttribute.Value;
                ioxsRequired = ioxsRequiredValue == "true";
            }
            dapItem["IOXSRequired"] = ioxsRequired;
            // The default text "DCP" is used only when the attribute is missing. A present value
            // is kept whole, even if it lists more than one option.
            string addressAssignment = "DCP";
            XmlAttribute addressAssignmentAttribute = itemNode.Attributes["AddressAssignment"];
            if (addressAssignmentAttribute != null)
            {
                addressAssignment = addressAssignmentAttribute.Value;
            }
            dapItem["AddressAssignment"] = addressAssignment;
            // The XML attribute is spelled PhysicalSubslots, while the JSON key is
            // PhysicalSubSlots with a capital S. Both spellings must be kept exactly as they are
            // for lookups and consumers to keep matching.
            string physicalSubSlots = null;
            XmlAttribute physicalSubSlotsAttribute = itemNode.Attributes["PhysicalSubslots"];
            if (physicalSubSlotsAttribute != null)
            {
                physicalSubSlots = physicalSubSlotsAttribute.Value;
            }
            dapItem["PhysicalSubSlots"] = physicalSubSlots;
            // The defaults here are stored as strings such as "300", not as numbers. Consumers
            // therefore receive JSON strings, unlike the integer lengths written by the IO config
            // data reader.
            string remoteApplicationTimeout = "300";
            XmlAttribute remoteApplicationTimeoutAttribute = itemNode.Attributes["RemoteApplicationTimeout"];
            if (remoteApplicationTimeoutAttribute != null)
            {
                remoteApplicationTimeout = remoteApplicationTimeoutAttribute.Value;
            }
            dapItem["RemoteApplicationTimeout"] = remoteApplicationTimeout;
            // As with the timeout, the default "4068" is applied only when the attribute is
            // absent, and a present value is not checked to be numeric.
            string maxSupportedRecordSize = "4068";
            XmlAttribute maxSupportedRecordSizeAttribute = itemNode.Attributes["MaxSupportedRecordSize"];
            if (maxSupportedRecordSizeAttribute != null)
            {
                maxSupportedRecordSize = maxSupportedRecordSizeAttribute.Value;
            }
            dapItem["MaxSupportedRecordSize"] = maxSupportedRecordSize;
            // A missing PowerOnToCommReady becomes the string "0" and not null, so it cannot be
            // told apart from an explicit "0".
            string powerOnToCommReady = "0";
            XmlAttribute powerOnToCommReadyAttribute = itemNode.Attributes["PowerOnToCommReady"];
            if (powerOnToCommReadyAttribute != null)
            {
                powerOnToCommReady = powerOnToCommReadyAttribute.Value;
            }
            dapItem["PowerOnToCommReady"] = powerOnToCommReady;
            // This and the following Supported and Allowed flags all default to false and become
            // true only for the exact text "true".
            bool parameterizationSpeedupSupported = false;
            XmlAttribute parameterizationSpeedupSupportedAttribute = itemNode.Attributes["ParameterizationSpeedupSupported"];
            if (parameterizationSpeedupSupportedAttribute != null)
            {
                string parameterizationSpeedupSupportedValue = parameterizationSpeedupSupportedAttribute.Value;
                parameterizationSpeedupSupported = parameterizationSpeedupSupportedValue == "true";
            }
            dapItem["ParameterizationSpeedupSupported"] = parameterizationSpeedupSupported;
            bool nameOfStationNotTransferable = false;
            XmlAttribute nameOfStationNotTransferableAttribute = itemNode.Attributes["NameOfStationNotTransferable"];
            if (nameOfStationNotTransferableAttribute != null)
            {
                string nameOfStationNotTransferableValue = nameOfStationNotTransferableAttribute.Value;
                nameOfStationNotTransferable = nameOfStationNotTransferableValue == "true";
            }
            dapItem["NameOfStationNotTransferable"] = nameOfStationNotTransferable;
            bool sharedDeviceSupported = false;
            XmlAttribute sharedDeviceSupportedAttribute = itemNode.Attributes["SharedDeviceSupported"];
            if (sharedDeviceSupportedAttribute != null)
            {
                string sharedDeviceSupportedValue = sharedDeviceSupportedAttribute.Value;
                sharedDeviceSupported = sharedDeviceSupportedValue == "true";
            }
            dapItem["SharedDeviceSupported"] = sharedDeviceSupported;
            bool sharedInputSupported = false;
            XmlAttribute sharedInputSupportedAttribute = itemNode.Attributes["SharedInputSupported"];
            if (sharedInputSupportedAttribute != null)
            {
                string sharedInputSupportedValue = sharedInputSupportedAttribute.Value;
                sharedInputSupported = sharedInputSupportedValue == "true";
            }
            dapItem["SharedInputSupported"] = sharedInputSupported;
            bool deviceAccessSupported = false;
            XmlAttribute deviceAccessSupportedAttribute = itemNode.Attributes["DeviceAccessSupported"];
            if (deviceAccessSupportedAttribute != null)
            {
                string deviceAccessSupportedValue = deviceAccessSupportedAttribute.Value;
                deviceAccessSupported = deviceAccessSupportedValue == "true";
            }
            dapItem["DeviceAccessSupported"] = deviceAccessSupported;
            // The count is read on its own and is null when absent, even if DeviceAccessSupported
            // is true. The two values are not cross-checked.
            string numberOfDeviceAccessAR = null;
            XmlAttribute numberOfDeviceAccessARAttribute = itemNode.Attributes["NumberOfDeviceAccessAR"];
            if (numberOfDeviceAccessARAttribute != null)
            {
                numberOfDeviceAccessAR = numberOfDeviceAccessARAttribute.Value;
            }
            dapItem["NumberOfDeviceAccessAR"] = numberOfDeviceAccessAR;
            // A missing NumberOfImplicitAR becomes the string "1", unlike NumberOfDeviceAccessAR,
            // which stays null.
            string numberOfImplicitAR = "1";
            XmlAttribute numberOfImplicitARAttribute = itemNode.Attributes["NumberOfImplicitAR"];
            if (numberOfImplicitARAttribute != null)
            {
                numberOfImplicitAR = numberOfImplicitARAttribute.Value;
            }
            dapItem["NumberOfImplicitAR"] = numberOfImplicitAR;
            // WebServer is copied as raw text with no default.
            string webServer = null;
            XmlAttribute webServerAttribute = itemNode.Attributes["WebServer"];
            if (webServerAttribute != null)
            {
                webServer = webServerAttribute.Value;
            }
            dapItem["WebServer"] = webServer;
            bool autoConfigurationSupported = false;
            XmlAttribute autoConfigurationSupportedAttribute = itemNode.Attributes["AutoConfigurationSupported"];
            if (autoConfigurationSupportedAttribute != null)
            {
                string autoConfigurationSupportedValue = autoConfigurationSupportedAttribute.Value;
                autoConfigurationSupported = autoConfigurationSupportedValue == "true";
            }
            dapItem["AutoConfigurationSupported"] = autoConfigurationSupported;
            bool cirSupported = false;
            XmlAttribute cirSupportedAttribute = itemNode.Attributes["CIR_Supported"];
            if (cirSupportedAttribute != null)
            {
                string cirSupportedValue = cirSupportedAttribute.Value;
                cirSupported = cirSupportedValue == "true";
            }
            dapItem["CIRSupported"] = cirSupported;
            bool prmBeginPrmEndSequenceSupported = false;
            XmlAttribute prmBeginPrmEndSequenceSupportedAttribute = itemNode.Attributes["PrmBeginPrmEndSequenceSupported"];
            if (prmBeginPrmEndSequenceSupportedAttribute != null)
            {
                string prmBeginPrmEndSequenceSupportedValue = prmBeginPrmEndSequenceSupportedAttribute.Value;
                prmBeginPrmEndSequenceSupported = prmBeginPrmEndSequenceSupportedValue == "true";
            }
            dapItem["PrmBeginPrmEndSequenceSupported"] = prmBeginPrmEndSequenceSupported;
            bool lldpNoDSupported = false;
            XmlAttribute lldpNoDSupportedAttribute = itemNode.Attributes["LLDP_NoD_Supported"];
            if (lldpNoDSupportedAttribute != null)
            {
                string lldpNoDSupportedValue = lldpNoDSupportedAttribute.Value;
                lldpNoDSupported = lldpNoDSupportedValue == "true";
            }
            dapItem["LLDPNoDSupported"] = lldpNoDSupported;
            // ResetToFactoryModes keeps its list text exactly as written, so splitting it is left
            // to the consumer of the view.
            string resetToFactoryModes = null;
            XmlAttribute resetToFactoryModesAttribute = itemNode.Attributes["ResetToFactoryModes"];
            if (resetToFactoryModesAttribute != null)
            {
                resetToFactoryModes = resetToFactoryModesAttribute.Value;
            }
            dapItem["ResetToFactoryModes"] = resetToFactoryModes;
            bool ioSupervisorSupported = false;
            XmlAttribute ioSupervisorSupportedAttribute = itemNode.Attributes["IO_SupervisorSupported"];
            if (ioSupervisorSupportedAttribute != null)
            {
                string ioSupervisorSupportedValue = ioSupervisorSupportedAttribute.Value;
                ioSupervisorSupported = ioSupervisorSupportedValue == "true";
            }
            dapItem["IOSupervisorSupported"] = ioSupervisorSupported;
            bool checkDeviceIDAllowed = false;
            XmlAttribute checkDeviceIDAllowedAttribute = itemNode.Attributes["CheckDeviceID_Allowed"];
            if (checkDeviceIDAllowedAttribute != null)
            {
                string checkDeviceIDAllowedValue = checkDeviceIDAllowedAttribute.Value;
                checkDeviceIDAllowed = checkDeviceIDAllowedValue == "true";
            }
            dapItem["CheckDeviceIDAllowed"] = checkDeviceIDAllowed;
            bool proFIenergyASESupported = false;
            // The lookup name keeps its mixed case, PROFIenergyASE_Supported, and only the
            // underscore is dropped in the JSON key.
            XmlAttribute proFIenergyASESupportedAttribute = itemNode.Attributes["PROFIenergyASE_Supported"];
            if (proFIenergyASESupportedAttribute != null)
            {
                string proFIenergyASESupportedValue = proFIenergyASESupportedAttribute.Value;
                proFIenergyASESupported = proFIenergyASESupportedValue == "true";
            }
            dapItem["PROFIenergyASESupported"] = proFIenergyASESupported;
            bool adaptsRealIdentification = false;
            XmlAttribute adaptsRealIdentificationAttribute = itemNode.Attributes["AdaptsRealIdentification"];
            if (adaptsRealIdentificationAttribute != null)
            {
                string adaptsRealIdentificationValue = adaptsRealIdentificationAttribute.Value;
                adaptsRealIdentification = adaptsRealIdentificationValue == "true";
            }
            dapItem["AdaptsRealIdentification"] = adaptsRealIdentification;
            // NumberOfSubmodules is the last attribute copied. Everything after it comes from
            // child elements and not from attributes.
            string numberOfSubmodules = null;
            XmlAttribute numberOfSubmodulesAttribute = itemNode.Attributes["NumberOfSubmodules"];
            if (numberOfSubmodulesAttribute != null)
            {
                numberOfSubmodules = numberOfSubmodulesAttribute.Value;
            }
            dapItem["NumberOfSubmodules"] = numberOfSubmodules;

            //day1.300 将GSD设备接入点项其他节点值转化为视图属性值。
            XmlNode moduleInfoNode = itemNode.SelectSingleNode("gsd:ModuleInfo", namespaceManager);
            // Child queries are relative XPath with the "gsd" prefix, so they match only direct
            // children in the namespace mapped to that prefix. A manager without that prefix makes
            // the query throw. SelectSingleNode uses only the first match.
            if (moduleInfoNode != null)
            {
                // The injected reader is called only when the child element exists. A key for a
                // child element is added only when a result comes back, so an absent child means
                // an absent key, not a null one.
                JToken moduleInfo = ModuleInfoXmlReader.ToView(moduleInfoNode, namespaceManager);
                if (moduleInfo != null)
                {
                    dapItem["ModuleInfo"] = moduleInfo;
                }
            }
            XmlNode certificationInfoNode = itemNode.SelectSingleNode("gsd:CertificationInfo", namespaceManager);
            if (certificationInfoNode != null)
            {
                JToken certificationInfo = CertificationInfoXmlReader.ToView(certificationInfoNode, namespaceManager);
                if (certificationInfo != null)
                {
                    dapItem["CertificationInfo"] = certificationInfo;
                }
            }
            XmlNode subslotListNode = itemNode.SelectSingleNode("gsd:SubslotList", namespaceManager);
            if (subslotListNode != null)
            {
                // Listed children are found in two steps: first the container element, then its
                // item elements. A container with no items leaves the key out.
                XmlNodeList subslotItemList = subslotListNode.SelectNodes("gsd:SubslotItem", namespaceManager);
                if (subslotItemList != null && subslotItemList.Count > 0)
                {
                    // The list readers may return null or an empty array, so both cases are
                    // checked before the key is set.
                    JArray subslotList = SubslotItemXmlReader.ToView(subslotItemList, namespaceManager);
                    if (subslotList != null && subslotList.Count > 0)
                    {
                        dapItem["SubslotList"] = subslotList;
                    }
                }
            }
            XmlNode ioConfigDataNode = itemNode.SelectSingleNode("gsd:IOConfigData", namespaceManager);
            if (ioConfigDataNode != null)
            {
                JToken ioConfigData = IOConfigDataXmlReader.ToView(ioConfigDataNode, namespaceManager);
                if (ioConfigData != null)
                {
                    dapItem["IOConfigData"] = ioConfigData;
                }
            }
            // UseableModules is stored as the array of converted ModuleItemRef entries, not as an
            // object that wraps them.
            XmlNode useableModulesNode = itemNode.SelectSingleNode("gsd:UseableModules", namespaceManager);
            if (useableModulesNode != null)
            {
                XmlNodeList moduleItemRefList = useableModulesNode.SelectNodes("gsd:ModuleItemRef", namespaceManager);
                if (moduleItemRefList != null && moduleItemRefList.Count > 0)
                {
                    JArray useableModules = ModuleItemReferenceXmlReader.ToView(moduleItemRefList, namespaceManager);
                    if (useableModules != null && useableModules.Count > 0)
                    {
                        dapItem["UseableModules"] = useableModules;
                    }
                }
            }
            XmlNode arVendorBlockNode = itemNode.SelectSingleNode("gsd:ARVendorBlock", namespaceManager);
            if (arVendorBlockNode != null)
            {
                // Only Request elements inside ARVendorBlock are converted, and the JSON key
                // ARVendorBlock holds that array directly.
                XmlNodeList requestList = arVendorBlockNode.SelectNodes("gsd:Request", namespaceManager);
                if (requestList != null && requestList.Count > 0)
                {
                    JArray arVendorBlock = RequestXmlReader.ToView(requestList, namespaceManager);
                    if (arVendorBlock != null && arVendorBlock.Count > 0)
                    {
                        dapItem["ARVendorBlock"] = arVendorBlock;
                    }
                }
            }
            XmlNode virtualSubmoduleListNode = itemNode.SelectSingleNode("gsd:VirtualSubmoduleList", namespaceManager);
            if (virtualSubmoduleListNode != null)
            {
                XmlNodeList virtualSubmoduleItemList = virtualSubmoduleListNode.SelectNodes("gsd:VirtualSubmoduleItem", namespaceManager);
                if (virtualSubmoduleItemList != null && virtualSubmoduleItemList.Count > 0)
                {
                    JArray virtualSubmoduleList = VirtualSubmoduleItemXmlReader.ToView(virtualSubmoduleItemList, namespaceManager);
                    if (virtualSubmoduleList != null && virtualSubmoduleList.Count > 0)
                    {
                        dapItem["VirtualSubmoduleList"] = virtualSubmoduleList;
                    }
                }
            }
            // Unlike VirtualSubmoduleList, this element is handed to its reader as a whole node,
            // and its reader decides the shape of the result.
            XmlNode systemDefinedSubmoduleListNode = itemNode.SelectSingleNode("gsd:SystemDefinedSubmoduleList", namespaceManager);
            if (systemDefinedSubmoduleListNode != null)
            {
                JToken systemDefinedSubmoduleList = SystemDefinedSubmoduleListXmlReader.ToView(systemDefinedSubmoduleListNode, namespaceManager);
                if (systemDefinedSubmoduleList != null)
                {
                    dapItem["SystemDefinedSubmoduleList"] = systemDefinedSubmoduleList;
                }
            }
            XmlNode graphicsNode = itemNode.SelectSingleNode("gsd:Graphics", namespaceManager);
            if (graphicsNode != null)
            {
                XmlNodeList graphicItemRefList = graphicsNode.SelectNodes("gsd:GraphicItemRef", namespaceManager);
                if (graphicItemRefList != null && graphicItemRefList.Count > 0)
                {
                    JArray graphics = GraphicItemReferenceXmlReader.ToView(graphicItemRefList, namespaceManager);
                    if (graphics != null && graphics.Count > 0)
                    {
                        dapItem["Graphics"] = graphics;
                    }
                }
            }
            // AssetManagement is also passed as a whole node to its reader, not split into items
            // here.
            XmlNode assetManagementNode = itemNode.SelectSingleNode("gsd:AssetManagement", namespaceManager);
            if (assetManagementNode != null)
            {
                JToken assetManagement = AssetManagementXmlReader.ToView(assetManagementNode, namespaceManager);
                if (assetManagementNode != null)
                {
                    dapItem["AssetManagement"] = assetManagement;
                }
            }
            XmlNode applicationRelationsNode = itemNode.SelectSingleNode("gsd:ApplicationRelations", namespaceManager);
            if (applicationRelationsNode != null)
            {
                JToken applicationRelations = ApplicationRelationsXmlReader.ToView(applicationRelationsNode, namespaceManager);
                if (applicationRelations != null)
                {
                    dapItem["ApplicationRelations"] = applicationRelations;
                }
            }
            XmlNode systemRedundancyNode = itemNode.SelectSingleNode("gsd:SystemRedundancy", namespaceManager);
            if (systemRedundancyNode != null)
            {
                JToken systemRedundancy = SystemRedundancyXmlReader.ToView(systemRedundancyNode, namespaceManager);
                if (systemRedundancy != null)
                {
                    dapItem["SystemRedundancy"] = systemRedundancy;
                }
            }
            XmlNode useableSubmodulesNode = itemNode.SelectSingleNode("gsd:UseableSubmodules", namespaceManager);
            if (useableSubmodulesNode != null)
            {
                XmlNodeList submoduleItemRefList = useableSubmodulesNode.SelectNodes("gsd:SubmoduleItemRef", namespaceManager);
                if (submoduleItemRefList != null && submoduleItemRefList.Count > 0)
                {
                    JArray useableSubmodules = SubmoduleItemReferenceXmlReader.ToView(submoduleItemRefList, namespaceManager);
                    if (useableSubmodules != null && useableSubmodules.Count > 0)
                    {
                        dapItem["UseableSubmodules"] = useableSubmodules;
                    }
                }
            }
            // SlotList and SlotGroups follow the same container-then-items pattern as SubslotList,
            // each with its own item reader.
            XmlNode slotListNode = itemNode.SelectSingleNode("gsd:SlotList", namespaceManager);
            if (slotListNode != null)
            {
                XmlNodeList slotItemList = slotListNode.SelectNodes("gsd:SlotItem", namespaceManager);
                if (slotItemList != null && slotItemList.Count > 0)
                {
                    JArray slotList = SlotItemXmlReader.ToView(slotItemList, namespaceManager);
                    if (slotList != null && slotList.Count > 0)
                    {
                        dapItem["SlotList"] = slotList;
                    }
                }
            }
            XmlNode slotGroupsNode = itemNode.SelectSingleNode("gsd:SlotGroups", namespaceManager);
            if (slotGroupsNode != null)
            {
                XmlNodeList slotGroupList = slotGroupsNode.SelectNodes("gsd:SlotGroup", namespaceManager);
                if (slotGroupList != null && slotGroupList.Count > 0)
                {
                    JArray slotGroups = SlotGroupXmlReader.ToView(slotGroupList, namespaceManager);
                    if (slotGroups != null && slotGroups.Count > 0)
                    {
                        dapItem["SlotGroups"] = slotGroups;
                    }
                }
            }
            XmlNode fieldbusIntegrationSlotsNode = itemNode.SelectSingleNode("gsd:FieldbusIntegrationSlots", namespaceManager);
            if (fieldbusIntegrationSlotsNode != null)
            {
                // The fieldbus integration slots reader shown in this document always returns an
                // object, so the key is set whenever the element exists, even with both of its
                // attributes missing.
                JToken fieldbusIntegrationSlots = FieldbusIntegrationSlotsXmlReader.ToView(fieldbusIntegrationSlotsNode, namespaceManager);
                if (fieldbusIntegrationSlots != null)
                {
                    dapItem["FieldbusIntegrationSlots"] = fieldbusIntegrationSlots;
                }
            }
            log.Debug("转化完成");
            // JObject keeps keys in insertion order, so the attribute keys come first, in the
            // order written above, followed by whichever child keys were added.
            return dapItem;
        }
    }
}
