namespace PnConfigLib.Gsd.Interpreter.Checker
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.XPath;

    /// <summary>
    /// This class provides the consistency checks that are only valid for GSDML schema version V2.31
    /// </summary>
    internal class CheckerV02031 : CheckerV0203
    {
        #region Members for the required extensions

        /// <summary>V2.31 10.6.4.16.4 The byte size of uncertified Profisafe CRC2 for 2-Byte data format according to PROFIsafe V2.4 is 11. In this case the total size of data should be 13 bytes.</summary>
        protected const uint s_GuaranteedIoDataFor4ByteCrcps26 = 13;

        #endregion Members for the required extensions

        #region CnReportType properties of the checks that were changed for this version

        /// <inheritdoc />
        protected override GSDI.ReportTypes ReportType_0X000100093
        {
            get { return GSDI.ReportTypes.GsdrtError; }
        }

        /// <inheritdoc />
        protected override GSDI.ReportTypes ReportType_0X000100166
        {
            get { return GSDI.ReportTypes.GsdrtError; }
        }

        /// <inheritdoc />
        protected override GSDI.ReportTypes ReportType_0X00010026
        {
            get { return GSDI.ReportTypes.GsdrtError; }
        }

        /// <inheritdoc />
        protected override GSDI.ReportTypes ReportType_0X0001002C
        {
            get { return GSDI.ReportTypes.GsdrtError; }
        }

        /// <inheritdoc />
        protected override GSDI.ReportTypes ReportType_0X000101041
        {
            get { return GSDI.ReportTypes.GsdrtError; }
        }

        /// <inheritdoc />
        protected override GSDI.ReportTypes ReportType_0X000101042
        {
            get { return GSDI.ReportTypes.GsdrtError; }
        }

        /// <inheritdoc />
        protected override GSDI.ReportTypes ReportType_0X000101052
        {
            get { return GSDI.ReportTypes.GsdrtError; }
        }

        /// <inheritdoc />
        protected override GSDI.ReportTypes ReportType_0X000200247
        {
            get { return GSDI.ReportTypes.GsdrtError; }
        }

        /// <summary>0x0003002C:  Minimum value of MaxNumberIR_FrameData if forwarding mode "Absolute" is used</summary>
        protected virtual GSDI.ReportTypes ReportType_0X0003002C
        {
            get { return GSDI.ReportTypes.GsdrtMinorError; }
        }

        /// <inheritdoc />
        protected override GSDI.ReportTypes ReportType_0X000200214
        {
            get { return GSDI.ReportTypes.GsdrtError; }
        }

        /// <summary>0x00030032: Consistency of MRP redundancy parameters.</summary>
        protected virtual GSDI.ReportTypes ReportType_0x00030032
        {
            get { return GSDI.ReportTypes.GsdrtMinorError; }
        }

        #endregion CnReportType properties of the checks that were changed for this version

        #region Properties to provide lookup tables

        /// <inheritdoc />
        protected override string AttributesWithTokenList
        {
            get
            {
                // XPath union: the base selection plus SupportedMultipleRole, which is treated as
                // a token list from this version on.
                string txt = base.AttributesWithTokenList + " | //gsddef:MediaRedundancy/@SupportedMultipleRole";
                return txt;
            }
        }

        #endregion Properties to provide lookup tables

        #region Interface implementation

        /// <inheritdoc />
        public override string GetSchemaFileName()
        {
            return "gsdml-deviceprofile-v2.31.xsd";
        }

        /// <inheritdoc />
        protected override bool RegisterChecks()
        {
            // The base checks are registered first and the V2.31 checks are appended, so all
            // earlier checks stay active.
            bool ret = base.RegisterChecks();
            // The list can still be null when the base registers nothing.
            if (this.Checks == null)
            {
                this.Checks = new List<string>();
            }

            this.Checks.Add("0x00030003");
            this.Checks.Add("0x00030004");
            this.Checks.Add("0x00030005");
            this.Checks.Add("0x00030007");
            this.Checks.Add("0x00030008");
            this.Checks.Add("0x00030009");
            this.Checks.Add("0x00030011");
            this.Checks.Add("0x00030012");
            this.Checks.Add("0x00030013");
            this.Checks.Add("0x00030014");
            this.Checks.Add("0x00030015");
            this.Checks.Add("0x00030020");
            this.Checks.Add("0x0003002A");
            this.Checks.Add("0x0003002B");
            this.Checks.Add("0x0003002C");
            this.Checks.Add("0x0003002D");
            this.Checks.Add("0x0003002E");
            this.Checks.Add("0x0003002F");
            this.Checks.Add("0x00030030");
            this.Checks.Add("0x00030031");
            this.Checks.Add("0x00030032");
            return ret;
        }

        /// <inheritdoc />
        protected override bool DeregisterObsoleteChecks()
        {
            bool ret = base.DeregisterObsoleteChecks();

            // 0x0001002F, Version ordering, obsolete for V2.31 and later
            // 0x00010033, API, merged with V2.3
            // 0x0001119B, ApplicationClass: HighPerformance
            // 0x000111A2
            // 0x000111A3
            try
            {
                // List.Remove returns false for an absent entry, so checks the base never
                // registered are ignored here.
                this.Checks.Remove("0x0001002F");
                this.Checks.Remove("0x00010033");
                this.Checks.Remove("0x0001119B");
                this.Checks.Remove("0x000111A2");
                this.Checks.Remove("0x000111A3");
            }
            catch (System.NotSupportedException)
            {
                // Removal throws NotSupportedException only for read-only collections. That is
                // reported as false.
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Create V2.31 checker.
        /// </summary>
        public CheckerV02031()
        {
            // The version set here is what Help.CheckSchemaVersion compares against when deciding
            // which elements to report.
            this.SetSupportedGsdmlVersion("V2.31");
        }
        #endregion Interface implementation

        #region helper

        #region Calculation Guaranteed I/O data range depending on profiSAFE data integrity parameters
        /// <inheritdoc />
        protected override uint GetGuaranteedIoSizeFor4ByteCrc(XElement fparameterRecordData)
        {
            // 12 is the guaranteed size used when no V2.6 element is present. With F_Passivation
            // or F_CRC_Seed present the larger value 13 applies.
            uint ret = 12;

            // Determination of the guaranteed input/output data range
            if (this.IsProfiSafeV26(fparameterRecordData))
            {
                // Calculation as defined in V26 for 4 bytes CRC_P26 and for 4 bytes CRC_P24 and for old projects
                // (projects without F_Passivation and F_CRC_Seed)
                ret = s_GuaranteedIoDataFor4ByteCrcps26;
            }

            return ret;
        }
        #endregion

        #region Calculation bits with manufacturer specific authenticity

        /// <summary>
        /// Check whether the source GSD data represents a V2.6 profiSAFE vendor. This means:
        /// a) F_Passivation and F_CRC_Seed are defined.
        /// The ppresentation of GSD source enables a Schema check. The case that one of this items is not available is covered by schena.
        /// </summary>
        /// <param name="fparameterRecordData">F_ParameterRecordDataItem to be used for check.</param>
        protected override bool IsProfiSafeV26(XElement fparameterRecordData)
        {
            // Either element alone is enough to treat the record as V2.6. Check 0x00030007 reports
            // records that carry only one of them.
            XElement xelement = fparameterRecordData.Element(this.NamespaceGsdDef + "F_Passivation");
            if (xelement != null)
            {
                return true;
            }

            xelement = fparameterRecordData.Element(this.NamespaceGsdDef + "F_CRC_Seed");
            if (xelement != null)
            {
                return true;
            }

            return false;
        }

        /// <inheritdoc />
        protected override void CollectBytesFParamDescCrc(XElement fparamRecord, Crc16 calcFParamDescCrc)
        {
            // total of 69 bytes for V2.31
            this.FParamDescCrcForFCheckIPar(fparamRecord, calcFParamDescCrc);
            this.FParamDescCrcForFSil(fparamRecord, calcFParamDescCrc);
            this.FParamDescCrcForFCrcLength(fparamRecord, calcFParamDescCrc);
            this.FParamDescCrcForFCrcSeed(fparamRecord, calcFParamDescCrc);
            this.FParamDescCrcForFPassivation(fparamRecord, calcFParamDescCrc);
            this.FParamDescCrcForFBlockID(fparamRecord, calcFParamDescCrc);
            this.FParamDescCrcForFParVersion(fparamRecord, calcFParamDescCrc);
            this.FParamDescCrcForFSourceAdd(fparamRecord, calcFParamDescCrc);
            this.FParamDescCrcForFDestAdd(fparamRecord, calcFParamDescCrc);
            this.FParamDescCrcForFWdTime(fparamRecord, calcFParamDescCrc);
            this.FParamDescCrcForFIParCrc(fparamRecord, calcFParamDescCrc);
            this.FParamDescCrcForFParCrc(fparamRecord, calcFParamDescCrc);
        }
        #endregion

        #region Defines the number of channels in a module
        /// <inheritdoc />
        protected override int GetChannelsAnalog(IList<XElement> dataItems, string dataType)
        {
            int ret = 0;
            if (dataItems == null)
            {
                return ret;
            }

            foreach (XElement dataItem in dataItems)
            {
                // Subordinate items carry qualifier bits, not channels, so they are not counted.
                string subordVal = Help.GetAttributeValueFromXElement(dataItem, "Subordinate");
                bool subordinate = false;
                if (!string.IsNullOrEmpty(subordVal))
                {
                    subordinate = XmlConvert.ToBoolean(subordVal);
                }

                if (subordinate)
                {
                    continue;
                }

                // check data type
                string dt = Help.GetAttributeValueFromXElement(dataItem, "DataType");
                // Exact match on DataType, so each matching item counts as one channel whatever
                // its size.
                if (dt == dataType)
                {
                    // one channel for each data item size
                    ret++;
                }
            }

            return ret;
        }

        /// <summary>
        /// Get the number of bytes that are required for the boolean Q data items. Note that all Q bits for the
        /// current API are combined from the perspective of PN IO profiSAFE (ch 4.3.1.2)
        /// </summary>
        /// <param name="dataItems">Input |Output data items</param>
        /// <returns>Number of channels</returns>
        protected override int GetBytesBoolMax(IList<XElement> dataItems)
        {
            int ret = 0;
            if (dataItems == null)
            {
                return ret;
            }

            foreach (XElement dataItem in dataItems)
            {
                string subordVal = Help.GetAttributeValueFromXElement(dataItem, "Subordinate");
                bool subordinate = false;
                if (!string.IsNullOrEmpty(subordVal))
                {
                    subordinate = XmlConvert.ToBoolean(subordVal);
                }

                if (subordinate)
                {
                    continue;
                }

                // check data type
                string dt = Help.GetAttributeValueFromXElement(dataItem, "DataType");
                // Only unsigned types hold Boolean channels. Their byte sizes are summed.
                if (dt == "Unsigned8" || dt == "Unsigned16" || dt == "Unsigned32")
                {
                    int channelSize = this.GetDataTypeChannelSize(dt);
                    ret = ret + channelSize;
                }
            }

            return ret;
        }

        /// <summary>
        /// V2.4: Get the number of channels needed for boolean Q information items. (see also GetBytesBoolMax)
        /// </summary>
        /// <param name="dataItems">Input |Output data items.</param>
        /// <returns>Maximal number of bit items in the current I/O data item collection</returns>
        protected override int GetChannelsBoolMax(IList<XElement> dataItems)
        {
            int ret = 0;
            if (dataItems == null)
            {
                return ret;
            }

            // Collects the non-subordinate unsigned items first, because the last one has to be
            // known before the per-item bits can be added.
            List<XElement> unsigned = new List<XElement>();
            foreach (var dataItem in dataItems)
            {
                string subordVal = Help.GetAttributeValueFromXElement(dataItem, "Subordinate");
                bool subordinate = false;
                if (!string.IsNullOrEmpty(subordVal))
                {
                    subordinate = XmlConvert.ToBoolean(subordVal);
                }

                if (subordinate)
                {
                    continue;
                }

                // check data type
                string dt = Help.GetAttributeValueFromXElement(dataItem, "DataType");
                if (dt == "Unsigned8" || dt == "Unsigned16" || dt == "Unsigned32")
                {
                    unsigned.Add(dataItem);
                }
            }

            int processed = 0;
            // Every unsigned item except the last one in document order counts with its full
            // width. Two Unsigned8 items, where the last has BitDataItems at offsets 0..2, give 8
            // + 3 = 11.
            foreach (var item in unsigned)
            {
                processed++;
                string dt = Help.GetAttributeValueFromXElement(item, "DataType");
                int channelSize = this.GetDataTypeChannelSize(dt);
                if (processed < unsigned.Count)
                {
                    // this data item is part of the USINT channels required to hold the bit Q bits
                    ret += channelSize * 8; // number of Q bits
                }
                else
                {
                    // last data item and it is therefore the one that we need to check for the number
                    // of used Q bits (BitDataItem must NOT used for all bits)
                    var bitData = item.Elements(this.NamespaceGsdDef + "BitDataItem").ToList();

                    List<ushort> bitDataItemOffset = new List<ushort>();
                    foreach (XElement bitDataItem in bitData)
                    {
                        bitDataItemOffset.Add(XmlConvert.ToUInt16(Help.GetAttributeValueFromXElement(bitDataItem, "BitOffset")));
                    }

                    // channels for I data items may contain I data without Q information bits
                    if (channelSize == 2)
                    {
                        ret += 8;
                    }
                    else if (channelSize == 4)
                    {
                        ret += 24;
                    }

                    // A last item without any BitDataItem counts its lowest byte as 8 bits. An
                    // Unsigned16 without bits therefore gives 8 + 8 = 16.
                    if (bitData.Count == 0)
                    {
                        ret += 8;
                    }
                    else
                    {
                        ushort i = 7;
                        // Scans BitOffset values 7 down to 0 and stops at the highest one in use.
                        // For example, offsets {0, 3} stop at i = 3. If no offset in 0..7 is used,
                        // the loop ends at i = 0 by the check below.
                        for (; i >= 0; i--)
                        {
                            if (bitDataItemOffset.Contains(i))
                            {
                                break;
                            }

                            if (i == 0)
                            {
                                break;
                            }
                        }

                        // Adds the highest used offset plus one. Offsets {0, 3} add 4 bits. When
                        // no offset in 0..7 is used, nothing is added for the lowest byte.
                        if (i != 0 || bitDataItemOffset.Contains(i))
                        {
                            ret += i + 1;
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Get the list of Q bits used for each analog data type
        /// </summary>
        /// <param name="dataItems">Input |Output data items.</param>
        /// <returns>Maximal number of bit items in the current I/O data item collection</returns>
        protected virtual IList<int> GetQBits(IList<XElement> dataItems)
        {
            IList<int> ret = new List<int>();

            foreach (var dataItem in dataItems)
            {
                string subordVal = Help.GetAttributeValueFromXElement(dataItem, "Subordinate");
                bool subordinate = false;
                if (!string.IsNullOrEmpty(subordVal))
                {
                    subordinate = XmlConvert.ToBoolean(subordVal);
                }

                // Only subordinate items contribute. Their BitDataItem count is used, or the full
                // type width in bits when they have none.
                if (subordinate)
                {
                    var bitData = dataItem.Elements(this.NamespaceGsdDef + "BitDataItem").ToList();
                    if (bitData.Count > 0)
                    {
                        ret.Add(bitData.Count);
                    }
                    else
                    {
                        // For example, a subordinate Unsigned16 without BitDataItems contributes
                        // 16.
                        ret.Add(GetDataTypeChannelSize(Help.GetAttributeValueFromXElement(dataItem, "DataType")) * 8);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Check whether a list of input analog data items has a subordinate data
        /// </summary>
        /// <param name="dataItems">Input are.</param>
        /// <returns>True, if rio for fail available.</returns>
        protected override bool IsRioForFaSupported(IList<XElement> dataItems)
        {
            if (dataItems == null)
            {
                return false;
            }

            foreach (var dataItem in dataItems)
            {
                string subordVal = Help.GetAttributeValueFromXElement(dataItem, "Subordinate");
                bool subordinate = false;
                if (!string.IsNullOrEmpty(subordVal))
                {
                    subordinate = XmlConvert.ToBoolean(subordVal);
                }

                // One subordinate input item is enough to treat the module as carrying qualifier
                // information.
                if (subordinate)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion Calculation (piece of code is valid until data representation check)

        /// <summary>
        /// Defines the localized descriptions for elements names of the schema.
        /// </summary>
        protected override void DefineElementDescriptions()
        {
            base.DefineElementDescriptions();
            // V2.3.1
            CheckerV0100.ElementDescriptions.Add("Request", "API,+APStructureIdentifier");
            CheckerV0100.ElementDescriptions.Add("SystemDefinedChannelDiagItem", "ErrorType");
        }

        /// <summary>
        /// Defines the descriptions for the GSDML attribute values.
        /// Contains the localized variant of the allowed values contained in the gsd.
        /// </summary>
        protected override void DefineAttributeTokenDescriptions()
        {
            base.DefineAttributeTokenDescriptions();

            // V2.11
            IList<string> attrValues = this.AttributeTokenDictionary["SupportedRole"];
            // Adds to the existing SupportedRole token list instead of replacing it.
            attrValues.Add("Manager (Auto)");

            // V2.3.1
            attrValues = this.AttributeTokenDictionary["ApplicationClass"];
            attrValues.Add("HighPerformance");
            attrValues.Add("FunctionalSafety");

            // V2.31
            List<string> newAttrDescriptions = new List<string>();
            newAttrDescriptions.Add("Manager (Auto)");
            newAttrDescriptions.Add("Manager");
            newAttrDescriptions.Add("Client");
            // Throws if the key already exists, so the base must not define SupportedMultipleRole.
            this.AttributeTokenDictionary.Add("SupportedMultipleRole", newAttrDescriptions);
        }
        #endregion helper

        #region checks

        /// <summary>0x0001002E:  In GSD "API" and "Diagnosisdata" must match to the certain ranges.</summary>
        /// <returns>True, if check succeeded.</returns>
        protected override bool CheckCn_0X0001002E()
        {
            // V2.31 change: Diagnosis Data range changed, so that "API" must be consistent with that range.
            IEnumerable<XAttribute> parameterRecordIndexes = this.Gsd.Descendants(this.NamespaceGsdDef + "ParameterRecordDataItem").Attributes("Index");
            Help.RemoveXAttributesUnderEmbedded(ref parameterRecordIndexes, this.Nsmgr, this.Gsd);
            foreach (XAttribute parameterRecordIndex in parameterRecordIndexes)
            {
                ushort indexValue = XmlConvert.ToUInt16(parameterRecordIndex.Value);
                // Three levels up from the Index attribute is the element that carries API. A
                // missing API counts as 0, which is reported inside the range.
                XElement parameterRecord = parameterRecordIndex.Parent.Parent.Parent;
                string apiValue = Help.GetAttributeValueFromXElement(parameterRecord, "API");
                uint api = 0;
                if (!string.IsNullOrEmpty(apiValue))
                {
                    api = XmlConvert.ToUInt32(apiValue);
                }

                // allowed API values for diagnosis
                if (indexValue > 0xB000 && indexValue < 0xBFFF)
                {
                    // API 0 with an index in the diagnosis range is reported. Any non-zero API is
                    // accepted here.
                    if (api == 0x00)
                    {
                        string gsdCheckInterpretRep = Help.GetMessageString("M_0x0001002E_2");
                        string xpath = Help.GetXPath(parameterRecordIndex);
                        IXmlLineInfo xmlInfo = parameterRecordIndex;
                        this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x0001002E_2");
                    }
                }
            }

            return true;
        }

        /// <summary>0x00030003: In GSD the attribute MaxMRP_Instances and Attribute SupportedMultipleRole must be consistent.</summary>
        /// <returns>True, if check succeeded.</returns>
        protected virtual bool CheckCn_0X00030003()
        {
            IEnumerable<XElement> mediaRedundancies = this.Gsd.Descendants(this.NamespaceGsdDef + "MediaRedundancy");
            Help.RemoveXElementsUnderEmbedded(ref mediaRedundancies, this.Nsmgr, this.Gsd);
            foreach (XElement mediaRedundancy in mediaRedundancies)
            {
                string supportedMultipleRoleVal = string.Empty;
                uint maxMrpInstances = 0;

                // Attribute SupportedMultipleRole
                XAttribute att = mediaRedundancy.Attribute("SupportedMultipleRole");
                if (att != null)
                {
                    supportedMultipleRoleVal = att.Value;
                }

                // Attribute MaxMRP_Instances
                att = mediaRedundancy.Attribute("MaxMRP_Instances");
                if (att != null)
                {
                    string tmpVal = att.Value;
                    // XmlConvert.ToUInt16 throws on text that is not a number in 0..65535.
                    maxMrpInstances = XmlConvert.ToUInt16(tmpVal);
                }

                // Any SupportedMultipleRole value needs at least two MRP instances. A missing
                // MaxMRP_Instances counts as 0 and is therefore reported.
                if (!string.IsNullOrEmpty(supportedMultipleRoleVal) && (maxMrpInstances < 2))
                {
                    // only support schema reports for the GSD to prevent duplicate identification for this check
                    if (Help.CheckSchemaVersion(mediaRedundancy, this.SupportedGsdmlVersion))
                    {
                        string gsdCheckInterpretRep = Help.GetMessageString("M_0x00030003_1");
                        string xpath = Help.GetXPath(mediaRedundancy);
                        IXmlLineInfo xmlInfo = mediaRedundancy;
                        this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x00030003_1");
                    }
                }
            }

            return true;
        }

        /// <summary>Checks the PDEV CombinedObject attribute in relation to the system redundancy support.</summary>
        /// <param name="dap">The current interface submodule element.</param>
        protected virtual void CheckPDEVCombinedObjectSupportedAgainstSystemRedundancy(XElement dap)
        {
            if (this.DapRedundancySupported(dap))
            {
                string gsdCheckInterpretRep = Help.GetMessageString("M_0x00030004_3");
                string xpath = Help.GetXPath(dap);
                IXmlLineInfo xmlInfo = dap;
                this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x00030004_3");
            }
        }

        /// <summary>Checks the PDEV CombinedObject attribute in relation to the application class.</summary>
        /// <param name="dap">The current interface submodule element.</param>
        /// <param name="applicationClasses">The application classes.</param>
        protected virtual void CheckPDEVCombinedObjectSupportedAgainstApplicationClasses(XElement dap, IList<string> applicationClasses)
        {
            double vVal = this.GetPnioVersion(Help.GetAttributeValueFromXElement(dap, "PNIO_Version"));
            // Applies only to DAPs with PNIO_Version 2.31 or higher that list ProcessAutomation.
            if (vVal >= 2.31 && applicationClasses.Contains("ProcessAutomation"))
            {
                string gsdCheckInterpretRep = Help.GetMessageString("M_0x00030004_1");
                IXmlLineInfo xmlInfo = dap;
                string xpath = Help.GetXPath(dap);
                this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x00030004_1");
            }
        }

        /// <summary>0x00030004: Attribute compatibility in V2.31.</summary>
        /// <returns>True, if check succeeded.</returns>
        protected virtual bool CheckCn_0X00030004()
        {
            IEnumerable<XElement> interfaces = this.Gsd.Descendants(this.NamespaceGsdDef + "InterfaceSubmoduleItem");
            Help.RemoveXElementsUnderEmbedded(ref interfaces, this.Nsmgr, this.Gsd);
            foreach (XElement interf in interfaces)
            {
                string pDEV_CombinedObjectSupportedVal = Help.GetAttributeValueFromXElement(interf, "PDEV_CombinedObjectSupported");
                bool pDEV_CombinedObjectSupported = false;
                if (!string.IsNullOrEmpty(pDEV_CombinedObjectSupportedVal))
                {
                    pDEV_CombinedObjectSupported = XmlConvert.ToBoolean(pDEV_CombinedObjectSupportedVal);
                }

                // attribute value true is allowed in any case
                if (!pDEV_CombinedObjectSupported)
                {
                    // Two levels up from the interface submodule is the DAP that holds
                    // PNIO_Version, CIR_Supported and the redundancy settings.
                    XElement dap = interf.Parent.Parent;

                    IList<string> applicationClasses = this.GetCombinedApplicationClasses(dap);
                    this.CheckPDEVCombinedObjectSupportedAgainstApplicationClasses(dap, applicationClasses);

                    // connection of PDEV support to IRT support
                    string cirVal = Help.GetAttributeValueFromXElement(dap, "CIR_Supported");
                    bool cirSupported = false;
                    if (!string.IsNullOrEmpty(cirVal))
                    {
                        cirSupported = XmlConvert.ToBoolean(cirVal);
                    }

                    if (cirSupported)
                    {
                        string gsdCheckInterpretRep = Help.GetMessageString("M_0x00030004_2");
                        string xpath = Help.GetXPath(dap);
                        IXmlLineInfo xmlInfo = dap;
                        this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x00030004_2");
                    }

                    // System Redundancy Contract related restriction
                    this.CheckPDEVCombinedObjectSupportedAgainstSystemRedundancy(dap);
                }
            }

            return true;
        }

        /// <summary>0x00030005: MaxReductionRatioIsochroneMode in RT_Class3Properties.</summary>
        /// <returns>True, if check succeeded.</returns>
        protected virtual bool CheckCn_0X00030005()
        {
            // RT_Class3TimingProperties
            // V2.31:
            // Attributes: Attributes of version V2.31 described here have priority over all other attributes. The following attributes shall be set:
            // Either ReductionRatioPow2 or ReductionRatioNonPow2 shall be set.
            //     If ReductionRatioPow2 is set, the value of MaxReductionRatioIsochroneMode shall be one of the values in the list of ReductionRatioPow2 (Default 1 2 4 8 16).
            //     Otherwise (ReductionRatioNonPow2 is set), the value of MaxReductionRatioIsochroneMode shall be one of the values in the list of ReductionRatioNonPow2 (Default 1 3 9 27 81).
            // For backwards compatibility ReductionRatio should still be set and shall have the related values as described in ReductionRatioPow2 or ReductionRatioNonPow2 if both ReductionRatioPow2 and ReductionRatioNonPow2 are set they shall be identical to the lists of ReductionRatioPow2 and ReductionRatioNonPow2.
            IEnumerable<XElement> forApplicationRelations = this.Gsd.Descendants(this.NamespaceGsdDef + "RT_Class3TimingProperties");
            Help.RemoveXElementsUnderEmbedded(ref forApplicationRelations, this.Nsmgr, this.Gsd);
            foreach (XElement forApplicationRelation in forApplicationRelations)
            {
                List<ValueListHelper.ValueRangeT> reductionRatioPow2 = null;
                List<ValueListHelper.ValueRangeT> reductionRatioNonPow2 = null;
                List<ValueListHelper.ValueRangeT> reductionRatio = null;
                XAttribute att = forApplicationRelation.Attribute("ReductionRatioPow2");
                if (att != null)
                {
                    reductionRatioPow2 = this.ValueListHelper.NormalizeValueList(att, this.Store);
                }

                att = forApplicationRelation.Attribute("ReductionRatioNonPow2");
                if (att != null)
                {
                    reductionRatioNonPow2 = this.ValueListHelper.NormalizeValueList(att, this.Store);
                }

                att = forApplicationRelation.Attribute("ReductionRatio");
                if (att != null)
                {
                    reductionRatio = this.ValueListHelper.NormalizeValueList(att, this.Store);
                }
                else
                {
                    // The default list 1 2 4 8 16 is used only when ReductionRatio is missing and
                    // both the Pow2 and NonPow2 lists are missing or empty.
                    if (reductionRatioNonPow2 == null || reductionRatioNonPow2.Count == 0)
                    {
                        if (reductionRatioPow2 == null || reductionRatioPow2.Count == 0)
                        {
                            string defaultValueList = "1 2 4 8 16";
                            ValueListHelper.NormalizeValueList(defaultValueList, out reductionRatio);
                        }
                    }
                }

                string maxReductionRatioIsochroneModeVal = Help.GetAttributeValueFromXElement(forApplicationRelation, "MaxReductionRatioIsochroneMode");
                // A missing MaxReductionRatioIsochroneMode counts as 1.
                uint maxReductionRatioIsochroneMode = 1;
                if (!string.IsNullOrEmpty(maxReductionRatioIsochroneModeVal))
                {
                    maxReductionRatioIsochroneMode = XmlConvert.ToUInt16(maxReductionRatioIsochroneModeVal);
                }

                // It is enough that the value is found in any one of the three lists. Only when
                // all of them miss is the report raised.
                if (reductionRatio != null && ValueListHelper.IsValueInValueList(maxReductionRatioIsochroneMode, reductionRatio))
                {
                    continue;
                }

                if (reductionRatioPow2 != null && ValueListHelper.IsValueInValueList(maxReductionRatioIsochroneMode, reductionRatioPow2))
                {
                    continue;
                }

                if (reductionRatioNonPow2 != null && ValueListHelper.IsValueInValueList(maxReductionRatioIsochroneMode, reductionRatioNonPow2))
                {
                    continue;
                }

                // Error message: The value of MaxReductionRatioIsochroneMode shall be one of the values in the list of ReductionRatioPow2 ... .
                string gsdCheckInterpretRep = Help.GetMessageString("M_0x00030005_1");
                string xpath = Help.GetXPath(forApplicationRelation);
                IXmlLineInfo xmlInfo = forApplicationRelation;
                this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x00030005_1");
            }

            return true;
        }

        /// <summary>V2.31 10.4.16.4 Compute CRC_F_PARAM_DESC for F_CRC_Seed Table 184 The F_CRC_Seed entry of the CRC_F_PARAM_DESC list A list of 4 octets with the string
        /// “F_CRC_Seed” coded as visible-string
        /// followed by 2 Octets length followed by 2 Octets value coded according to “F_Crc_Seed16“ and the default value
        /// followed by 2 Octets length followed by 2 Octets value coded according to “F_Crc_Seed24/32“ and the default value
        /// followed by 2 Octets length being zero
        /// followed by 2 Octets length followed by 2 Octets value coded according to“F_Crc_Seed16“ if available in the list of item 1
        /// 2 Octets length followed by 2 Octets value coded according to“F_Crc_Seed24/32“ if available in the list of item 1
        /// followed by 2 Octets length being zero </summary>
        /// <param name="fparamRecord">F_ParameterRecordDataItem to be used for crc calculation.</param>
        /// <param name="calcFParamDescCrc">prepared empty Crc16 calculation.</param>
        protected virtual void FParamDescCrcForFCrcSeed(XElement fparamRecord, Crc16 calcFParamDescCrc)
        {
            // V 1.26 compatibility (if available)
            XElement fPars = fparamRecord.Element(this.NamespaceGsdDef + "F_CRC_Seed");
            if (fPars != null)
            {
                // 0x0001 is also used when DefaultValue is missing or has any other value. Only
                // the exact text "CRC-Seed16" yields 0x0000.
                ushort defaultValInt = 0x0001;
                string defaultVal = Help.GetAttributeValueFromXElement(fPars, "DefaultValue");
                if (defaultVal == "CRC-Seed16")
                {
                    defaultValInt = 0x0000;
                }

                if (defaultVal == "CRC-Seed24/32")
                {
                    defaultValInt = 0x0001;
                }

                // The last two bytes carry the default value little-endian: low byte first, then
                // high byte.
                byte[] fstr = { 0x46, 0x5f, 0x43, 0x52, 0x43, 0x5f, 0x53, 0x65, 0x65, 0x64, 0x00, 0x06, (byte)defaultValInt, (byte)(defaultValInt >> 8) };
                calcFParamDescCrc.UpdateChecksum(fstr);

                string allowedValues = Help.GetAttributeValueFromXElement(fPars, "AllowedValues");
                // A missing AllowedValues counts as the single value "CRC-Seed24/32" and feeds
                // 0x0001 twice.
                if (string.IsNullOrEmpty(allowedValues))
                {
                    allowedValues = "CRC-Seed24/32";
                }

                // The absence of a space is taken to mean exactly one allowed token. That value is
                // then written twice as both the lower and upper entry, low byte first.
                if (!allowedValues.Contains(" "))
                {
                    // only one entry, bytes should be consistent, so same value
                    ushort allowVal = 0x0000;
                    if (allowedValues == "CRC-Seed24/32")
                    {
                        allowVal = 0x0001;
                    }

                    byte[] lst = { (byte)allowVal, (byte)(allowVal >> 8), (byte)allowVal, (byte)(allowVal >> 8) };
                    calcFParamDescCrc.UpdateChecksum(lst);
                }
                else
                {
                    // V2.31
                    if (allowedValues.Contains("CRC-Seed16"))
                    {
                        byte[] doublcSeed16AllVal = { 0x43, 0x52, 0x43, 0x2D, 0x53, 0x65, 0x65, 0x64, 0x31, 0x36, 0x00, 0x00 };
                        calcFParamDescCrc.UpdateChecksum(doublcSeed16AllVal);
                    }

                    if (allowedValues.Contains("CRC-Seed24/32"))
                    {
                        byte[] doublcSeed16AllVal = { 0x43, 0x52, 0x43, 0x2D, 0x53, 0x65, 0x65, 0x64, 0x32, 0x34, 0x2F, 0x33, 0x32, 0x01, 0x00 };
                        calcFParamDescCrc.UpdateChecksum(doublcSeed16AllVal);
                    }
                }
            }
        }

        /// <summary>V2.31 10.4.16.4 Compute CRC_F_PARAM_DESC for F_Passivation </summary>
        /// <param name="fparamRecord">F_ParameterRecordDataItem to be used for crc calculation.</param>
        /// <param name="calcFParamDescCrc">prepared empty Crc16 calculation.</param>
        protected virtual void FParamDescCrcForFPassivation(XElement fparamRecord, Crc16 calcFParamDescCrc)
        {
            // C1 test, also fParmter Record of Schema V1.26 may contain this item
            XElement fPars = fparamRecord.Element(this.NamespaceGsdDef + "F_Passivation");
            if (fPars != null)
            {
                // 0x0000 is also used for a missing or unknown DefaultValue. Only "Channel" yields
                // 0x0001.
                ushort defaultValInt = 0x0000;
                string defaultVal = Help.GetAttributeValueFromXElement(fPars, "DefaultValue");
                if (defaultVal == "Device/Module")
                {
                    defaultValInt = 0x0000;
                }

                if (defaultVal == "Channel")
                {
                    defaultValInt = 0x0001;
                }

                byte[] fstr = new byte[] { 0x46, 0x5f, 0x50, 0x61, 0x73, 0x73, 0x69, 0x76, 0x61, 0x74, 0x69, 0x6f, 0x6e, 0x00, 0x00, (byte)defaultValInt, (byte)(defaultValInt >> 8) };
                calcFParamDescCrc.UpdateChecksum(fstr);

                string allowedValues = Help.GetAttributeValueFromXElement(fPars, "AllowedValues");
                if (string.IsNullOrEmpty(allowedValues))
                {
                    allowedValues = "Device/Module";
                }

                // Only the exact single token "Channel" gives 0x0001. A list such as
                // "Device/Module Channel" is treated as 0x0000.
                ushort allowVal = 0x0000;
                if (allowedValues == "Channel")
                {
                    allowVal = 0x0001;
                }

                byte[] lst = new byte[] { (byte)allowVal, (byte)(allowVal >> 8), (byte)allowVal, (byte)(allowVal >> 8) };
                calcFParamDescCrc.UpdateChecksum(lst);
            }
        }

        /// <summary>V2.31: Every FParameterRecordDataItem must contain a manufacturer specific authentication in form of 'F_CRC_Seed' or 'F_Passivation'.</summary>
        /// <returns>True, if check succeeded.</returns>
        protected virtual bool CheckCn_0X00030007()
        {
            IEnumerable<XElement> datItems = this.Gsd.Descendants(this.NamespaceGsdDef + "F_ParameterRecordDataItem");
            foreach (XElement datItem in datItems)
            {
                // 0x00030007 GSD check for certain unnesscessary keywords
                List<string> keyWords = new List<string>();

                XElement element = datItem.Element(this.NamespaceGsdDef + "F_Passivation");
                if (element != null)
                {
                    keyWords.Add("F_Passivation");
                }

                element = datItem.Element(this.NamespaceGsdDef + "F_CRC_Seed");
                if (element != null)
                {
                    keyWords.Add("F_CRC_Seed");
                }

                // The report fires only when exactly one of the two elements is present. Neither
                // and both are accepted.
                if (keyWords.Count > 0 && keyWords.Count != 2)
                {
                    // only support schema reports for the GSD to prevent duplicate identification for this check
                    if (Help.CheckSchemaVersion(datItem, this.SupportedGsdmlVersion))
                    {
                        string gsdCheckInterpretRep = Help.GetMessageString("M_0x00030007_1");
                        string xpath = Help.GetXPath(datItem);
                        IXmlLineInfo xmlInfo = datItem;
                        this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x00030007_1");
                    }
                }
            }

            return true;
        }

        /// <summary>0x00030008: V2.31 Module/submodule PROFIsafeSupported should be false for a Device.</summary>
        /// <remarks>
        /// According to <a href="http://www.profibus.com/integration/profisafe/">FSE1652_20151026_Profisafe_V2_6_Erlaeuterungen_fuer_Hersteller_M2_V2_4.pdf</a> :
        /// Normally a PROFIsafe device with modular safe fail modules will get the same configuration behavior as defined in V2.4. This means:
        /// in safety case:
        /// - Modules may have different crc calculation with a failsafe start parameter F_CRC_Seed
        /// - Modules may have different passivation behavior just in certain cases: When the passivation mode is "Channel", in this case "Channel" is allowed in the module( s ).
        /// But the handling of start parameters can also be done as described in " V2 .6_M2 "2.6 onboarding of modular safe fail I/O modules ".For that purpose the parameters
        /// that are so far part of the F - I /O Header( F_CRC_Seed, F_Passivation ) shall be transferred via API for all safe fail I/O modules in the device. In any case(infested or
        /// intelligent modules) they are always appended in the parameter datagram , which is called “F_ParameterRecordDataItem” in the GSDML. This allows an assignment of parameters
        /// to safe fail I/O modules for manufacturers whose safe fail I/O modules have ET200 compatible F - I/O Header.But also for intelligent modules or for different F - I/O
        /// Header formats in one safety device all relevant start parameters are then available in an area that does not depend on the aforementioned F - I/O Header.After that this
        /// new parameter data set can be used for intelligent modules and infest modules. A possibly existing F - I/O - Header is then fully ignored, So a device with intelligent
        /// PROFIsafe modules can be handled like one with infest modules.
        /// 10.6.4.12.3: In this case the F-I/O Header is not used at all, which is independent from the configuration of parameters, so that the profiSAFE engineering can be equal
        /// to the work with I - modules.
        /// </remarks>
        /// <returns>True, if check succeeded.</returns>
        protected virtual bool CheckCn_0X00030008()
        {
            IEnumerable<XElement> modulesSubmodules = this.Gsd.Descendants().Where(x => x.Name.LocalName == "VirtualSubmoduleItem" || x.Name.LocalName == "SubmoduleItem");
            Help.RemoveXElementsUnderEmbedded(ref modulesSubmodules, this.Nsmgr, this.Gsd);
            foreach (XElement subModule in modulesSubmodules)
            {
                string prfVal = Help.GetAttributeValueFromXElement(subModule, "PROFIsafeSupported");

                bool prf = false;
                if (!string.IsNullOrEmpty(prfVal))
                {
                    prf = XmlConvert.ToBoolean(prfVal);
                }

                if (prf)
                {
                    IXmlLineInfo xmlInfo2 = subModule;
                    bool hasExplicitMainChannelPassivation = false;
                    var fPars = subModule.Descendants(this.NamespaceGsdDef + "F_Passivation").ToList();
                    // Channel passivation counts only when the submodule has exactly one
                    // F_Passivation descendant. With none or several, the flag stays false.
                    if (fPars.Count == 1)
                    {
                        var fPar = fPars[0];
                        if (Help.GetAttributeValueFromXElement(fPar, "DefaultValue") == "Channel")
                        {
                            hasExplicitMainChannelPassivation = true;
                        }
                    }

                    var inputDataItems = this.GetInputDataItems(subModule);
                    // A subordinate input requires DefaultValue "Channel". Without subordinate
                    // inputs, "Channel" is reported instead, so both directions are enforced.
                    if (this.IsRioForFaSupported(inputDataItems))
                    {
                        if (!hasExplicitMainChannelPassivation)
                        {
                            // report on a module with Subordinated input data
                            string gsdCheckInterpretRep = Help.GetMessageString("M_0x00030008_1");
                            string xpath = Help.GetXPath(subModule);
                            this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo2.LineNumber, xmlInfo2.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x00030008_1");
                        }
                    }
                    else
                    {
                        // report on a module with channel passivation but without subordinate input data
                        if (hasExplicitMainChannelPassivation)
                        {
                            string gsdCheckInterpretRep = Help.GetMessageString("M_0x00030008_2");
                            string xpath = Help.GetXPath(subModule);
                            this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo2.LineNumber, xmlInfo2.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x00030008_2");
                        }
                    }
                }
            }

            bool ret = true;
            return ret;
        }

        /// <summary>0x00030009: F_Passivation must support DefaultValue.</summary>
        /// <returns>True, if check succeeded.</returns>
        protected virtual bool CheckCn_0X00030009()
        {
            IEnumerable<XElement> actions = this.Gsd.Descendants(this.NamespaceGsdDef + "F_Passivation");
            Help.RemoveXElementsUnderEmbedded(ref actions, this.Nsmgr, this.Gsd);
            foreach (XElement action in actions)
            {
                string allowedValuesVal = Help.GetAttributeValueFromXElement(action, "AllowedValues");
                if (string.IsNullOrEmpty(allowedValuesVal))
                {
                    // Missing AllowedValues and DefaultValue both fall back to "Device/Module", so
                    // an element with neither attribute passes.
                    allowedValuesVal = "Device/Module";
                }

                string defaultValueVal = Help.GetAttributeValueFromXElement(action, "DefaultValue");
                if (string.IsNullOrEmpty(defaultValueVal))
                {
                    defaultValueVal = "Device/Module";
                }

                // This is a substring test on the raw attribute text, so a default contained
                // inside a longer token also passes.
                if (!allowedValuesVal.Contains(defaultValueVal))
                {
                    // only support schema reports for the GSD to prevent duplicate identification for this check
                    if (Help.CheckSchemaVersion(action, this.SupportedGsdmlVersion))
                    {
                        string gsdCheckInterpretRep = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00030009_1"), defaultValueVal, allowedValuesVal);
                        string xpath = Help.GetXPath(action);
                        IXmlLineInfo xmlInfo = action;
                        this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x00030009_1");
                    }
                }
            }

            return true;
        }

        /// <summary>0x00030011: V2.31 add check on q bits for for authenticity supported devices.</summary>
        /// <returns>True, if check succeeded.</returns>
        protected virtual bool CheckCn_0X00030011()
        {
            IEnumerable<XElement> modulesSubmodules = this.Gsd.Descendants().Where(x => x.Name.LocalName == "VirtualSubmoduleItem" || x.Name.LocalName == "SubmoduleItem");

            Help.RemoveXElementsUnderEmbedded(ref modulesSubmodules, this.Nsmgr, this.Gsd);
            foreach (XElement subModule in modulesSubmodules)
            {
                var inputDataItems = this.GetInputDataItems(subModule);
                if (this.IsRioForFaSupported(inputDataItems))
                {
                    IList<int> qOrder = null;
                    ushort bools = 0;
                    ushort ints = 0;
                    ushort intsOut = 0;
                    ushort boolsOut = 0;
                    bool qErr = false;
                    // If the submodule has no inputs, the input counts stay 0 and all qualifier
                    // bits must then be consumed by the output buckets.
                    if (inputDataItems != null && inputDataItems.Count > 0)
                    {
                        // Integer16 + Integer32 + Float32
                        ints = (ushort)(this.GetChannelsAnalog(inputDataItems, "Integer16") + this.GetChannelsAnalog(inputDataItems, "Integer32") + this.GetChannelsAnalog(inputDataItems, "Float32"));
                        bools = (ushort)this.GetChannelsBoolMax(inputDataItems);
                    }

                    var outputDataItems = this.GetOutputDataItems(subModule);
                    if (outputDataItems != null && outputDataItems.Count > 0)
                    {
                        // Integer16 + Integer32 + Float32
                        intsOut = (ushort)(this.GetChannelsAnalog(outputDataItems, "Integer16") + this.GetChannelsAnalog(outputDataItems, "Integer32") + this.GetChannelsAnalog(outputDataItems, "Float32"));
                        boolsOut = (ushort)this.GetChannelsBoolMax(outputDataItems);
                    }

                    qOrder = this.GetQBits(inputDataItems);
                    if (qOrder != null)
                    {
                        // when it starts from Q-bit items they are related to the Bool Input
                        int qBoolRem = bools;
                        int qIntRem = ints;
                        int qIntOutRem = intsOut;
                        int qBoolOutRem = boolsOut;
                        // Each subordinate item's bit count is consumed in a fixed order: Boolean
                        // inputs, then integer inputs, then Boolean outputs, then integer outputs.
                        // Reordering these branches changes which channels the qualifier bits are
                        // attributed to.
                        foreach (int qBits in qOrder)
                        {
                            // A bucket can go negative when one item covers more bits than remain.
                            // For example, bools = 8 and qBits = 16 leave -8, which the final
                            // check reports.
                            if (qBoolRem > 0)
                            {
                                qBoolRem = qBoolRem - qBits;
                                continue;
                            }

                            if (qIntRem > 0)
                            {
                                qIntRem = qIntRem - qBits;
                                continue;
                            }

                            if (qBoolOutRem > 0)
                            {
                                qBoolOutRem = qBoolOutRem - qBits;
                                continue;
                            }

                            if (qIntOutRem > 0)
                            {
                                qIntOutRem = qIntOutRem - qBits;
                                continue;
                            }

                            // An item that finds all four buckets already at or below zero has no
                            // channel left to qualify.
                            qErr = true; // q info is resulting in higher q value than available in the I and boolean channels
                            break;
                        }

                        // q info is resulting in less q value than required we check also q data items even if they are more than available
                        if ((qBoolRem != 0 || qIntRem != 0 || qBoolOutRem != 0) || qIntOutRem != 0)
                        {
                            qErr = true;
                        }
                    }

                    // GetQBits always returns a list here, so in practice only qErr leads to the
                    // report.
                    if (qOrder == null || qErr)
                    {
                        // error q information
                        string gsdCheckInterpretRep = Help.GetMessageString("M_0x00030011_1");
                        string xpath = Help.GetXPath(subModule);
                        IXmlLineInfo xmlInfo = subModule;
                        this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x00030011_1");
                    }
                }
            }

            bool ret = true;
            return ret;
        }

        /// <summary>0x00030012: Consistency Q bit organization. For input with q information also Bool, UInt8 etc. must be avoided.</summary>
        /// <returns>True, if check succeeded.</returns>
        protected virtual bool CheckCn_0X00030012()
        {
            IEnumerable<XElement> modulesSubmodules = this.Gsd.Descendants().Where(x => x.Name.LocalName == "VirtualSubmoduleItem" || x.Name.LocalName == "SubmoduleItem");
            Help.RemoveXElementsUnderEmbedded(ref modulesSubmodules, this.Nsmgr, this.Gsd);
            foreach (XElement subModule in modulesSubmodules)
            {
                // V2.23: It must be as defined in 10.6.3.2 Mapping within I/O data
                // The order of I/O signals in an I/O data object is defined according to the order of the DataItem elements as defined in GSDML SliceDescription
                // 1) The Boolean type shall have a higher density (1 bit) than all other allowed I/O types,
                // 2) followed (with lower density) by Unsigned16 type (16 bits),
                // 3) followed (with lower density) by Integer16, Integer32, Unsigned32 and Float32 types (all 32 bits). All items in one DataItem element must be of the same data type for 3).
                // 4) CRC_SAFE shall be the last I/O signal of the object.
                // 5) the Q bits must follow
                var inputDataItems = this.GetInputDataItems(subModule);
                if (this.IsRioForFaSupported(inputDataItems))
                {
                    // Selects both Input and Output, that is every child of IOData, so outputs are
                    // order-checked as well.
                    var ioObjects = subModule.Descendants().Where(e => e.Parent.Name.LocalName == "IOData");
                    foreach (XElement ioObject in ioObjects)
                    {
                        bool orderErr = false;
                        IEnumerable<XElement> dataItems = ioObject.Elements(this.NamespaceGsdDef + "DataItem");
                        // rank only grows through the switch below. A data item whose type belongs
                        // to a lower rank than the current one sets orderErr. The resulting order
                        // is Unsigned8 < Integer16 < Integer32 < Float32 < qualifier < message
                        // trailer.
                        uint rank = 0;
                        foreach (XElement dataItem in dataItems)
                        {
                            // The first order error stops the scan of the remaining items, so only
                            // one order report is raised per IO object.
                            if (orderErr)
                            {
                                break;
                            }

                            IXmlLineInfo xmlInfo = dataItem;
                            string dataType = Help.GetAttributeValueFromXElement(dataItem, "DataType");
                            string subordVal = Help.GetAttributeValueFromXElement(dataItem, "Subordinate");
                            bool subordinate = false;
                            if (!string.IsNullOrEmpty(subordVal))
                            {
                                subordinate = XmlConvert.ToBoolean(subordVal);
                            }

                            if (subordinate)
                            {
                                // subordinate data items are not allowed in the output data
                                if (ioObject.Name.LocalName == "Output")
                                {
                                    if (Help.CheckSchemaVersion(dataItem, this.SupportedGsdmlVersion))
                                    {
                                        string gsdCheckInterpretRep = Help.GetMessageString("M_0x00030012_3");
                                        string xpath = Help.GetXPath(dataItem);
                                        this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x00030012_3");
                                        break;
                                    }
                                }

                                // Subordinate items are ranked as qualifiers whatever their
                                // declared DataType, so they must follow all analog items.
                                dataType = "Qualifier";
                            }

                            switch (dataType)
                            {
                                // Unsigned8 is accepted only while no Integer16 or later item has
                                // been seen. It leaves rank at 0.
                                case "Unsigned8":
                                    if (rank != 0)
                                    {
                                        orderErr = true;
                                    }

                                    break;
                                case "Integer16":
                                    if (rank > 1)
                                    {
                                        orderErr = true;
                                    }

                                    rank = 1;
                                    break;
                                case "Integer32":
                                    if (rank > 2)
                                    {
                                        orderErr = true;
                                    }

                                    rank = 2;
                                    break;
                                case "Float32":
                                    if (rank > 3)
                                    {
                                        orderErr = true;
                                    }

                                    rank = 3;
                                    break;
                                case "Qualifier":
                                    if (rank > 4)
                                    {
                                        orderErr = true;
                                    }

                                    rank = 4;
                                    break;
                                // The trailer raises rank to 5 without its own order check. Any
                                // later ranked item then fails, so the trailer must be last.
                                case "F_MessageTrailer4Byte":
                                case "F_MessageTrailer5Byte":
                                    rank = 5;
                                    break;
                                // Every other type is reported separately and leaves rank
                                // unchanged, so it does not affect the order result.
                                default:
                                    // only support schema reports for the GSD to prevent duplicate identification for this check
                                    if (Help.CheckSchemaVersion(dataItem, this.SupportedGsdmlVersion))
                                    {
                                        string gsdCheckInterpretRep = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00030012_1"), dataType);
                                        string xpath = Help.GetXPath(dataItem);
                                        this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x00030012_1");
                                    }

                                    break;
                            }
                        }

                        if (orderErr)
                        {
                            // only support schema reports for the GSD to prevent duplicate identification for this check
                            if (Help.CheckSchemaVersion(ioObject, this.SupportedGsdmlVersion))
                            {
                                string gsdCheckInterpretRep = Help.GetMessageString("M_0x00030012_2");
                                string xpath = Help.GetXPath(ioObject);
                                IXmlLineInfo xmlInfo = ioObject;
                                this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x00030012_2");
                            }

                            // After the first faulty IO object, the remaining IO objects of the
                            // same submodule are skipped.
                            break;
                        }
                    }
                }
            }

            bool ret = true;
            return ret;
        }

        /// <summary>0x00030013: Maximum values must be considered. MaxFrameStartTime shall not exceed 3500.</summary>
        /// <returns>True, if check succeeded.</returns>
        protected virtual bool CheckCn_0X00030013()
        {
            IEnumerable<XElement> placeHolders = this.Gsd.Descendants(this.NamespaceGsdDef + "InterfaceSubmoduleItem");
            Help.RemoveXElementsUnderEmbedded(ref placeHolders, this.Nsmgr, this.Gsd);
            foreach (XElement placeHolder in placeHolders)
            {
                IXmlLineInfo xmlInfo = placeHolder;
                var dapItem = placeHolder.Parent.Parent;
                double tmpDouble = this.GetPnioVersion(Help.GetAttributeValueFromXElement(dapItem, "PNIO_Version"));
                // DAPs below 2.31 are skipped. The limits apply only to HighPerformance devices.
                if (tmpDouble < 2.31)
                {
                    // only for 2.31 and higher
                    continue;
                }

                string applicationClass = string.Empty;
                var att = dapItem.Elements(this.NamespaceGsdDef + "CertificationInfo").Attributes("ApplicationClass").FirstOrDefault();
                if (att != null)
                {
                    applicationClass = att.Value;
                }

                // Splitting an empty string gives one empty entry, so a missing ApplicationClass
                // never matches HighPerformance.
                List<string> applicationClasses = new List<string>(applicationClass.Split(";".ToCharArray()));

                if (applicationClasses.Contains("HighPerformance"))
                {
                    // MaxFrameStartTime
                    string maxFrameStartTimeVal = Help.GetAttributeValueFromXElement(placeHolder, "MaxFrameStartTime");

                    if (string.IsNullOrEmpty(maxFrameStartTimeVal))
                    {
                        // note: this may only result when the schema contains a xml comment for the attribute
                        string gsdCheckInterpretRep = Help.GetMessageString("M_0x00030013_1");
                        string xpath = Help.GetXPath(placeHolder);
                        this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x00030013_1");
                    }
                    else
                    {
                        ushort maxFrameStartTime = XmlConvert.ToUInt16(maxFrameStartTimeVal);
                        // Upper limit 3500 for MaxFrameStartTime. Values above 65535 already throw
                        // in ToUInt16.
                        if (maxFrameStartTime > 3500)
                        {
                            string gsdCheckInterpretRep = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00030013_2"), maxFrameStartTime);
                            string xpath = Help.GetXPath(placeHolder);
                            this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x00030013_2");
                        }
                    }

                    string minNRT_GapVal = Help.GetAttributeValueFromXElement(placeHolder, "MinNRT_Gap");

                    if (string.IsNullOrEmpty(minNRT_GapVal))
                    {
                        // note: this may only result when the schema contains a xml comment for the attribute
                        string gsdCheckInterpretRep = Help.GetMessageString("M_0x00030013_3");
                        string xpath = Help.GetXPath(placeHolder);
                        this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x00030013_3");
                    }
                    else
                    {
                        ushort minNrtGap = XmlConvert.ToUInt16(minNRT_GapVal);
                        // Upper limit 1600 for MinNRT_Gap.
                        if (minNrtGap > 1600)
                        {
                            string gsdCheckInterpretRep = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00030013_4"), minNrtGap);
                            string xpath = Help.GetXPath(placeHolder);
                            this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x00030013_4");
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>0x00030014: Maximum value MinRTC3_Gap and YellowSafetyMargin.</summary>
        /// <returns>True, if check succeeded.</returns>
        protected virtual bool CheckCn_0X00030014()
        {
            IEnumerable<XElement> Rt_class3Props = this.Gsd.Descendants(this.NamespaceGsdDef + "RT_Class3Properties");
            Help.RemoveXElementsUnderEmbedded(ref Rt_class3Props, this.Nsmgr, this.Gsd);
            foreach (XElement rt_class3Prop in Rt_class3Props)
            {
                IXmlLineInfo xmlInfo = rt_class3Prop;
                // Three levels up from RT_Class3Properties is the DAP.
                var dapItem = rt_class3Prop.Parent.Parent.Parent;
                double tmpDouble = this.GetPnioVersion(Help.GetAttributeValueFromXElement(dapItem, "PNIO_Version"));
                if (tmpDouble < 2.31)
                {
                    // only for 2.31 and higher
                    continue;
                }

                string applicationClass = string.Empty;
                var att = dapItem.Elements(this.NamespaceGsdDef + "CertificationInfo").Attributes("ApplicationClass").FirstOrDefault();
                if (att != null)
                {
                    applicationClass = att.Value;
                }

                List<string> applicationClasses = new List<string>(applicationClass.Split(";".ToCharArray()));
                if (applicationClasses.Contains("HighPerformance"))
                {
                    // MinRTC3_Gap
                    string minRtc3GapVal = Help.GetAttributeValueFromXElement(rt_class3Prop, "MinRTC3_Gap");

                    if (string.IsNullOrEmpty(minRtc3GapVal))
                    {
                        // note: this may only result when the schema contains a xml comment for the attribute
                        string gsdCheckInterpretRep = Help.GetMessageString("M_0x00030014_1");
                        string xpath = Help.GetXPath(rt_class3Prop);
                        this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x00030014_1");
                    }
                    else
                    {
                        ushort maxFrameStartTime = XmlConvert.ToUInt16(minRtc3GapVal);
                        // Upper limit 1600 for MinRTC3_Gap.
                        if (maxFrameStartTime > 1600)
                        {
                            string gsdCheckInterpretRep = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00030014_2"), maxFrameStartTime);
                            string xpath = Help.GetXPath(rt_class3Prop);
                            this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x00030014_2");
                        }
                    }

                    string minNRT_GapVal = Help.GetAttributeValueFromXElement(rt_class3Prop, "YellowSafetyMargin");

                    if (string.IsNullOrEmpty(minNRT_GapVal))
                    {
                        // note: this may only result when the schema contains a xml comment for the attribute
                        string gsdCheckInterpretRep = Help.GetMessageString("M_0x00030014_3");
                        string xpath = Help.GetXPath(rt_class3Prop);
                        this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x00030014_3");
                    }
                    else
                    {
                        ushort minNrtGap = XmlConvert.ToUInt16(minNRT_GapVal);
                        // Upper limit 1000 for YellowSafetyMargin.
                        if (minNrtGap > 1000)
                        {
                            string gsdCheckInterpretRep = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00030014_4"), minNrtGap);
                            string xpath = Help.GetXPath(rt_class3Prop);
                            this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x00030014_4");
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>0x00030015: Recommend that at least 1 byte of the F_MessageTrailer data can be edited to have an indication of the status quo of the profiSAFE communication or transferred to an HMI</summary>
        /// <returns>True, if check succeeded.</returns>
        protected virtual bool CheckCn_0X00030015()
        {
            IEnumerable<XElement> modulesSubmodules = this.Gsd.Descendants().Where(x => x.Name.LocalName == "VirtualSubmoduleItem" || x.Name.LocalName == "SubmoduleItem");
            Help.RemoveXElementsUnderEmbedded(ref modulesSubmodules, this.Nsmgr, this.Gsd);

            foreach (XElement subModule in modulesSubmodules)
            {
                var inputDataItems = this.GetInputDataItems(subModule);
                if (this.IsRioForFaSupported(inputDataItems))
                {
                    var inputSubOrds = subModule.Descendants().Where(e => e.Parent.Name.LocalName == "IOData");

                    // we must check all Input occurences , but in the most cases only one was found (one is the least requirement)
                    foreach (XElement currentInputSubOrd in inputSubOrds)
                    {
                        IEnumerable<XElement> amount = currentInputSubOrd.Elements(this.NamespaceGsdDef + "DataItem");
                        foreach (XElement currentDataItem in amount)
                        {
                            string dataType = Help.GetAttributeValueFromXElement(currentDataItem, "DataType");
                            if (dataType == "Unsigned8")
                            {
                                var btDataItems = currentDataItem.Elements(this.NamespaceGsdDef + "BitDataItem").ToList();
                                if (btDataItems.Count == 0)
                                {
                                    if (Help.CheckSchemaVersion(currentDataItem, this.SupportedGsdmlVersion))
                                    {
                                        string gsdCheckInterpretRep = Help.GetMessageString("M_0x00030015_1");
                                        string xpath = Help.GetXPath(currentDataItem);
                                        IXmlLineInfo xmlInfo = currentDataItem;
                                        this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtWarning, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x00030015_1");
                                    }
                                }
                            }
                        }
                    }
                }
            }

            bool ret = true;
            return ret;
        }

        /// <summary>0x00030020: Device-view: Element valuetokenized</summary>
        /// <returns>True, if check succeeded.</returns>
        protected virtual bool CheckCn_0X00030020()
        {
            // Only TextIds referenced by a ModuleInfo Name or by a CategoryItem are collected. The
            // whitespace-collapsed form is stored without duplicates.
            IEnumerable<XAttribute> allowedTextIds = this.Gsd.Descendants().Attributes("TextId").Where(attribute => (attribute.Parent.Name.LocalName == "Name" && attribute.Parent.Parent.Name.LocalName == "ModuleInfo") || attribute.Parent.Name.LocalName == "CategoryItem");
            Help.RemoveXAttributesUnderEmbedded(ref allowedTextIds, this.Nsmgr, this.Gsd);
            IList<string> allowedSourceIds = new List<string>();
            foreach (XAttribute allowedTextId in allowedTextIds)
            {
                string allowedText = Help.CollapseWhitespace(allowedTextId.Value);
                if (!allowedSourceIds.Contains(allowedText))
                {
                    allowedSourceIds.Add(allowedText);
                }
            }

            Regex rulePattern = new Regex(@"\S+", RegexOptions.IgnoreCase);

            IEnumerable<XAttribute> textIds = this.Gsd.Descendants(this.NamespaceGsdDef + "Text").Attributes("TextId");
            Help.RemoveXAttributesUnderEmbedded(ref textIds, this.Nsmgr, this.Gsd);
            foreach (XAttribute textId in textIds)
            {
                if (allowedSourceIds.Contains(Help.CollapseWhitespace(textId.Value)))
                {
                    // found matching TextId of element with this name
                    string txtValue = Help.GetAttributeValueFromXElement(textId.Parent, "Value");

                    // \S+ finds nothing only when the text is empty or consists of whitespace
                    // only. That is the one case reported.
                    Match match = rulePattern.Match(txtValue.ToUpperInvariant());
                    string errVal = match.Groups[0].ToString();

                    // Generate a report on check failure
                    if (string.IsNullOrEmpty(errVal))
                    {
                        string gsdCheckInterpretRep = Help.GetMessageString("M_0x00030020_1");
                        string xpath = Help.GetXPath(textId);
                        IXmlLineInfo xmlInfo = textId;
                        this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x00030020_1");
                    }
                }
            }

            bool ret = true;
            return ret;
        }

        /// <summary>V2.31 10.3.1.3 CRC_Length: Request from (in real time) cyclic class 1 to Device Access Point Item</summary>
        /// <returns>True, if check succeeded.</returns>
        protected virtual bool CheckCn_0X0003002A()
        {
            // Selects interface submodules that declare RT classes but have no
            // RT_Class3TimingProperties. Those listing RT_CLASS_3 are reported.
            string xpathExpression = "//gsddef:DeviceAccessPointItem/gsddef:SystemDefinedSubmoduleList/gsddef:InterfaceSubmoduleItem[(@SupportedRT_Class or @SupportedRT_Classes) and not(./gsddef:ApplicationRelations/gsddef:RT_Class3TimingProperties)]";
            IEnumerable<XElement> interfaceSubmodules = this.Gsd.XPathSelectElements(xpathExpression, this.Nsmgr);
            Help.RemoveXElementsUnderEmbedded(ref interfaceSubmodules, this.Nsmgr, this.Gsd);
            foreach (XElement isubmodule in interfaceSubmodules)
            {
                IList<string> rTClasses = this.GetRTClasses(isubmodule);

                if (rTClasses.Contains("RT_CLASS_3"))
                {
                    // Error: RT_Class(es) contains "RT_CLASS_3" but RT_Class3TimingProperties is missing
                    string gsdCheckInterpretRep = Help.GetMessageString("M_0x0003002A_1");
                    string xpath = Help.GetXPath(isubmodule);
                    IXmlLineInfo xmlInfo = isubmodule;
                    this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x0003002A_1");
                }
            }

            // Error: RT_Class3TimingProperties is used for a submodule without RT_CLASS_3
            IEnumerable<XElement> timingProps = this.Gsd.Descendants(this.NamespaceGsdDef + "RT_Class3TimingProperties");
            Help.RemoveXElementsUnderEmbedded(ref timingProps, this.Nsmgr, this.Gsd);
            foreach (XElement timingProp in timingProps)
            {
                // The timing properties sit under ApplicationRelations, so two levels up is the
                // interface submodule.
                XElement isubmodule = timingProp.Parent.Parent;

                // RTClasses supported
                IList<string> rTClasses = this.GetRTClasses(isubmodule);

                if (!rTClasses.Contains("RT_CLASS_3"))
                {
                    // Error: RT_CLASS_3 is not contained in RT_Class Item
                    string gsdCheckInterpretRep = Help.GetMessageString("M_0x0003002A_2");
                    string xpath = Help.GetXPath(timingProp);
                    IXmlLineInfo xmlInfo = timingProp;
                    this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x0003002A_2");
                }
            }

            return true;
        }

        /// <summary>V2.4:Access by Configuration tools version 2: API in elemenet requests</summary>
        /// <returns>True, if check succeeded.</returns>
        protected virtual bool CheckCn_0X0003002B()
        {
            IEnumerable<XElement> requestItems = this.Gsd.Descendants(this.NamespaceGsdDef + "Request");
            Help.RemoveXElementsUnderEmbedded(ref requestItems, this.Nsmgr, this.Gsd);
            foreach (XElement requestItem in requestItems)
            {
                string api = Help.GetAttributeValueFromXElement(requestItem, "API");
                uint intApi = 0;
                if (!string.IsNullOrEmpty(api))
                {
                    intApi = XmlConvert.ToUInt32(api);
                }

                // consistency will be checked in a different test
                if (intApi == 0)
                {
                    // in V2.4 APStructureIdentifier is mandatory
                    string structIdVal = Help.GetAttributeValueFromXElement(requestItem, "APStructureIdentifier");
                    ushort structId = XmlConvert.ToUInt16(structIdVal);
                    // Identifiers of 0x8000 and above are reported for API 0.
                    if (!(structId < 0x8000))
                    {
                        // only support schema reports for the GSD to prevent duplicate identification for this check
                        if (Help.CheckSchemaVersion(requestItem, this.SupportedGsdmlVersion))
                        {
                            string gsdCheckInterpretRep = Help.GetMessageString("M_0x0003002B_1");
                            string xpath = Help.GetXPath(requestItem);
                            IXmlLineInfo xmlInfo = requestItem;
                            this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x0003002B_1");
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>0x0003002C: Minimum value of MaxNumberIR_FrameData if forwarding mode "Absolute" is used</summary>
        /// <returns>True, if check succeeded.</returns>
        protected virtual bool CheckCn_0X0003002C()
        {
            // Only elements that carry ForwardingMode are examined. Tokens are separated by ";".
            IEnumerable<XElement> timingProps = this.Gsd.Descendants(this.NamespaceGsdDef + "RT_Class3Properties").Where(x => x.Attribute("ForwardingMode") != null);
            Help.RemoveXElementsUnderEmbedded(ref timingProps, this.Nsmgr, this.Gsd);
            foreach (XElement timingProp in timingProps)
            {
                XElement interfaceSubmodule = timingProp.Parent;
                XElement device = interfaceSubmodule.Parent.Parent;

                double pnioVersion = this.GetPnioVersion(Help.GetAttributeValueFromXElement(device, "PNIO_Version"));
                string forwardingModeVal = Help.GetAttributeValueFromXElement(timingProp, "ForwardingMode");
                if (!string.IsNullOrEmpty(forwardingModeVal))
                {
                    List<string> forwardingMode = new List<string>(forwardingModeVal.Split(";".ToCharArray()));

                    if (pnioVersion >= 2.31 && forwardingMode.Contains("Absolute"))
                    {
                        string maxNumberIR_FrameDataStr = Help.GetAttributeValueFromXElement(timingProp, "MaxNumberIR_FrameData");
                        ushort maxNumberIR_FrameData = XmlConvert.ToUInt16(maxNumberIR_FrameDataStr);
                        // Absolute forwarding with PNIO_Version 2.31 or higher needs at least 128
                        // for MaxNumberIR_FrameData. The severity comes from
                        // ReportType_0X0003002C, so subclasses can change it.
                        if (maxNumberIR_FrameData < 128)
                        {
                            string gsdCheckInterpretRep = Help.GetMessageString("M_0x0003002C_1");
                            string xpath = Help.GetXPath(timingProp);
                            IXmlLineInfo xmlInfo = timingProp;
                            this.Store.CreateAndAnnounceReport(this.ReportType_0X0003002C, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x0003002C_1");
                        }
                    }
                }
            }

            bool ret = true;
            return ret;
        }

        /// <summary>V2.4:Access by Configuration tools version 2: API in elements acsess points</summary>
        /// <returns>True, if check succeeded.</returns>
        protected virtual bool CheckCn_0X0003002D()
        {
            List<XElement> safetyRelevantSubmodules = new List<XElement>();

            // search the corresponding list
            IEnumerable<XElement> dapItems = this.Gsd.Descendants(this.NamespaceGsdDef + "DeviceAccessPointItem").Where(x => x.Element(this.NamespaceGsdDef + "CertificationInfo") != null);
            Help.RemoveXElementsUnderEmbedded(ref dapItems, this.Nsmgr, this.Gsd);
            foreach (XElement dapItem in dapItems)
            {
                bool found = false;
                IList<string> applicationClasses = this.GetCombinedApplicationClasses(dapItem);

                // Only DAPs whose application classes include FunctionalSafety must reach at least
                // one PROFIsafe submodule.
                if (applicationClasses.Contains("FunctionalSafety"))
                {
                    // Three sources are searched: virtual submodules in the DAP, pluggable
                    // submodule references, and submodules of referenced modules. A reference
                    // without a target is skipped.
                    var safeSubmodules = dapItem.Descendants(this.NamespaceGsdDef + "VirtualSubmoduleItem").ToList();

                    foreach (XElement safeSubmodule in safeSubmodules)
                    {
                        string prfVal = Help.GetAttributeValueFromXElement(safeSubmodule, "PROFIsafeSupported");

                        bool ps = false;
                        if (!string.IsNullOrEmpty(prfVal))
                        {
                            ps = XmlConvert.ToBoolean(prfVal);
                        }

                        if (ps)
                        {
                            safetyRelevantSubmodules.Add(safeSubmodule);
                            found = true;
                        }
                    }

                    var submodsRef = dapItem.Descendants(this.NamespaceGsdDef + "SubmoduleItemRef");
                    foreach (XElement submodRef in submodsRef)
                    {
                        string spaceSubmodRef = Help.CollapseWhitespace(Help.GetAttributeValueFromXElement(submodRef, "SubmoduleItemTarget"));
                        XElement submodRefTrg;
                        this.PluggableSubmoduleItems.TryGetValue(spaceSubmodRef, out submodRefTrg);

                        if (submodRefTrg == null)
                        {
                            continue;
                        }

                        string prfVal = Help.GetAttributeValueFromXElement(submodRefTrg, "PROFIsafeSupported");

                        bool ps = false;
                        if (!string.IsNullOrEmpty(prfVal))
                        {
                            ps = XmlConvert.ToBoolean(prfVal);
                        }

                        if (ps)
                        {
                            // The Contains checks keep each submodule once, so it is reported at
                            // most once below, even when several DAPs reach it.
                            if (!safetyRelevantSubmodules.Contains(submodRefTrg))
                            {
                                safetyRelevantSubmodules.Add(submodRefTrg);
                            }

                            found = true;
                        }
                    }

                    var modulsRef = dapItem.Descendants(this.NamespaceGsdDef + "ModuleItemRef");
                    foreach (XElement modulRef in modulsRef)
                    {
                        string spaceDeviceModule = Help.CollapseWhitespace(Help.GetAttributeValueFromXElement(modulRef, "ModuleItemTarget"));
                        XElement deviceModule;
                        this.PluggableModuleItems.TryGetValue(spaceDeviceModule, out deviceModule);

                        if (deviceModule == null)
                        {
                            continue;
                        }

                        // deviceModule
                        var submodules = deviceModule.Descendants(this.NamespaceGsdDef + "VirtualSubmoduleItem").ToList();
                        foreach (XElement subMod in submodules)
                        {
                            string prfVal = Help.GetAttributeValueFromXElement(subMod, "PROFIsafeSupported");

                            bool ps = false;
                            if (!string.IsNullOrEmpty(prfVal))
                            {
                                ps = XmlConvert.ToBoolean(prfVal);
                            }

                            if (ps)
                            {
                                if (!safetyRelevantSubmodules.Contains(subMod))
                                {
                                    safetyRelevantSubmodules.Add(subMod);
                                }

                                found = true;
                            }
                        }

                        IList<XElement> refSubmodules;
                        if (this.ModuleRefToSubmoduleDictionary.TryGetValue(modulRef, out refSubmodules))
                        {
                            foreach (var subModule in refSubmodules)
                            {
                                string prfVal = Help.GetAttributeValueFromXElement(subModule, "PROFIsafeSupported");

                                bool ps = false;
                                if (!string.IsNullOrEmpty(prfVal))
                                {
                                    ps = XmlConvert.ToBoolean(prfVal);
                                }

                                if (ps)
                                {
                                    if (!safetyRelevantSubmodules.Contains(subModule))
                                    {
                                        safetyRelevantSubmodules.Add(subModule);
                                    }

                                    found = true;
                                }
                            }
                        }
                    }

                    if (!found)
                    {
                        // only support schema reports for the GSD to prevent duplicate identification for this check
                        if (Help.CheckSchemaVersion(dapItem, this.SupportedGsdmlVersion))
                        {
                            string gsdCheckInterpretRep = Help.GetMessageString("M_0x0003002D_1");
                            string xpath = Help.GetXPath(dapItem);
                            IXmlLineInfo xmlInfo = dapItem;
                            this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x0003002D_1");
                        }
                    }
                }
            }

            foreach (var safetyRelevantSubmodule in safetyRelevantSubmodules)
            {
                string writeIMRecordsVal = Help.GetAttributeValueFromXElement(safetyRelevantSubmodule, "Writeable_IM_Records");
                if (!string.IsNullOrEmpty(writeIMRecordsVal))
                {
                    List<string> writeIMRecords = new List<string>(writeIMRecordsVal.Split(" ".ToCharArray()));
                    // Writeable_IM_Records is a space-separated list. A PROFIsafe submodule must
                    // not list record "4".
                    if (writeIMRecords.Contains("4"))
                    {
                        // only support schema reports for the GSD to prevent duplicate identification for this check
                        if (Help.CheckSchemaVersion(safetyRelevantSubmodule, this.SupportedGsdmlVersion))
                        {
                            string gsdCheckInterpretRep = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x0003002D_2"), Help.GetAttributeValueFromXElement(safetyRelevantSubmodule, "ID"));
                            string xpath = Help.GetXPath(safetyRelevantSubmodule);
                            IXmlLineInfo xmlInfo = safetyRelevantSubmodule;
                            this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x0003002D_2");
                        }
                    }
                }
            }

            bool ret = true;
            return ret;
        }

        /// <summary>V2.4:Access by Configuration tools version 2: API in elemenet requests</summary>
        /// <returns>True, if check succeeded.</returns>
        protected virtual bool CheckCn_0X0003002E()
        {
            IEnumerable<XElement> interfaceSubmodules = this.Gsd.Descendants(this.NamespaceGsdDef + "InterfaceSubmoduleItem").Where(x => x.Attribute("PDEV_CombinedObjectSupported") != null);
            Help.RemoveXElementsUnderEmbedded(ref interfaceSubmodules, this.Nsmgr, this.Gsd);
            foreach (XElement interfaceSubmodule in interfaceSubmodules)
            {
                string pDEV_CombinedObjectSupportedVal = Help.GetAttributeValueFromXElement(interfaceSubmodule, "PDEV_CombinedObjectSupported");
                bool pDEV_CombinedObjectSupported = XmlConvert.ToBoolean(pDEV_CombinedObjectSupportedVal);
                if (pDEV_CombinedObjectSupported)
                {
                    XElement appRelations = interfaceSubmodule.Element(this.NamespaceGsdDef + "ApplicationRelations");
                    if (appRelations != null)
                    {
                        string startUpModeVal = Help.GetAttributeValueFromXElement(appRelations, "StartupMode");
                        // StartupMode must contain the token "Advanced" when the combined object
                        // is supported.
                        List<string> vals = new List<string>(startUpModeVal.Split(";".ToCharArray()));
                        bool advancedFound = false;
                        if (vals.Contains("Advanced"))
                        {
                            advancedFound = true;
                        }

                        if (!advancedFound)
                        {
                            // only support schema reports for the GSD to prevent duplicate identification for this check
                            if (Help.CheckSchemaVersion(appRelations, this.SupportedGsdmlVersion))
                            {
                                string gsdCheckInterpretRep = Help.GetMessageString("M_0x0003002E_1");
                                string xpath = Help.GetXPath(appRelations);
                                IXmlLineInfo xmlInfo = appRelations;
                                this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x0003002E_1");
                            }
                        }
                    }

                    // The same rule is applied a second time to RT_Class3Properties, with its own
                    // message.
                    XElement timingProps = interfaceSubmodule.Element(this.NamespaceGsdDef + "RT_Class3Properties");
                    if (timingProps != null)
                    {
                        string startUpModeVal = Help.GetAttributeValueFromXElement(timingProps, "StartupMode");
                        List<string> vals = new List<string>(startUpModeVal.Split(";".ToCharArray()));
                        bool advancedFound = false;
                        if (vals.Contains("Advanced"))
                        {
                            advancedFound = true;
                        }

                        if (!advancedFound)
                        {
                            // only support schema reports for the GSD to prevent duplicate identification for this check
                            if (Help.CheckSchemaVersion(timingProps, this.SupportedGsdmlVersion))
                            {
                                string gsdCheckInterpretRep = Help.GetMessageString("M_0x0003002E_2");
                                string xpath = Help.GetXPath(timingProps);
                                IXmlLineInfo xmlInfo = timingProps;
                                this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x0003002E_2");
                            }
                        }
                    }
                }
            }

            bool ret = true;
            return ret;
        }

        /// <summary>V2.31 10.6.3 For safety modules and submodules IO item (IOData) Input and Output type must be defined</summary>
        /// <returns>True, if check succeeded.</returns>
        protected virtual bool CheckCn_0X0003002F()
        {
            bool ret = true;
            IEnumerable<XElement> modulesSubmodules = this.Gsd.Descendants().Where(x => x.Name.LocalName == "VirtualSubmoduleItem" || x.Name.LocalName == "SubmoduleItem");
            Help.RemoveXElementsUnderEmbedded(ref modulesSubmodules, this.Nsmgr, this.Gsd);

            foreach (XElement subModule in modulesSubmodules)
            {
                var ioData = subModule.Element(this.NamespaceGsdDef + "IOData");
                var ip = ioData.Element(this.NamespaceGsdDef + "Input");
                var op = ioData.Element(this.NamespaceGsdDef + "Output");

                bool ipOrder = false;
                bool opOrder = false;

                // Consistency="All items consistency" as defined in 10.6.3.
                if (ip != null)
                {
                    string infalConsistency = Help.GetAttributeValueFromXElement(ip, "Consistency");
                    if (infalConsistency == "All items consistency")
                    {
                        ipOrder = true;
                    }
                }

                if (op != null)
                {
                    string infalConsistency = Help.GetAttributeValueFromXElement(op, "Consistency");
                    if (infalConsistency == "All items consistency")
                    {
                        opOrder = true;
                    }
                }

                // When both Input and Output have "All items consistency" there is nothing to
                // report.
                if (!ipOrder || !opOrder)
                {
                    // check also whether the module has a subordinate data item
                    bool subordinate = false;

                    if (ip != null)
                    {
                        var booleanDataVals = ip.Elements(this.NamespaceGsdDef + "DataItem");
                        foreach (XElement booleanDataVal in booleanDataVals)
                        {
                            string subordVal = Help.GetAttributeValueFromXElement(booleanDataVal, "Subordinate");
                            if (!string.IsNullOrEmpty(subordVal))
                            {
                                subordinate = XmlConvert.ToBoolean(subordVal);
                            }

                            if (subordinate)
                            {
                                break;
                            }
                        }
                    }

                    if (ip != null & subordinate && !ipOrder)
                    {
                        // only support schema reports for the GSD to prevent duplicate identification for this check
                        if (Help.CheckSchemaVersion(ip, this.SupportedGsdmlVersion))
                        {
                            string gsdCheckInterpretRep = Help.GetMessageString("M_0x0003002F_1");
                            string xpath = Help.GetXPath(ip);
                            IXmlLineInfo xmlInfo = ip;
                            this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x0003002F_1");
                        }
                    }

                    if (op != null & subordinate && !opOrder)
                    {
                        // only support schema reports for the GSD to prevent duplicate identification for this check
                        if (Help.CheckSchemaVersion(op, this.SupportedGsdmlVersion))
                        {
                            string gsdCheckInterpretRep = Help.GetMessageString("M_0x0003002F_2");
                            string xpath = Help.GetXPath(op);
                            IXmlLineInfo xmlInfo = op;
                            this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x0003002F_2");
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// V2.31: The ErrorType of ChannelDiagItem and SystemDefinedChannelDiagItem elements must be unique.
        /// </summary>
        /// <returns>True, if check succeeded.</returns>
        protected virtual bool CheckCn_0X00030030()
        {
            bool ret = true;
            // ErrorType values are collected across the whole document, so ChannelDiagItem and
            // SystemDefinedChannelDiagItem share one namespace of values.
            IList<ushort> bitOffsets = new List<ushort>();

            IEnumerable<XElement> bitDataItems = this.Gsd.Descendants().Where(x => x.Name.LocalName == "ChannelDiagItem" || x.Name.LocalName == "SystemDefinedChannelDiagItem");
            Help.RemoveXElementsUnderEmbedded(ref bitDataItems, this.Nsmgr, this.Gsd);
            foreach (XElement bitDataItem in bitDataItems)
            {
                ushort errType = XmlConvert.ToUInt16(bitDataItem.Attribute("ErrorType").Value);
                // The first occurrence is kept and every later duplicate is reported.
                if (bitOffsets.Contains(errType))
                {
                    // only support schema reports for the GSD to prevent duplicate identification for this check
                    if (Help.CheckSchemaVersion(bitDataItem, this.SupportedGsdmlVersion))
                    {
                        string gsdCheckInterpretRep = Help.GetMessageString("M_0x00030030_1");
                        string xpath = Help.GetXPath(bitDataItem);
                        IXmlLineInfo xmlInfo = bitDataItem;
                        this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x00030030_1");
                    }
                }
                else
                {
                    bitOffsets.Add(errType);
                }
            }

            return ret;
        }

        /// <summary>
        /// V2.31 10.6.3 Data items of the Output IO data must not be subordinate
        /// </summary>
        /// <returns>True, if check succeeded.</returns>
        protected virtual bool CheckCn_0X00030031()
        {
            bool ret = true;

            // Two levels up from the attribute is Output, so only direct DataItems of an Output
            // are checked.
            IEnumerable<XAttribute> inputSubordds = this.Gsd.Descendants().Attributes("Subordinate").Where(x => x.Parent.Parent.Name.LocalName == "Output");
            Help.RemoveXAttributesUnderEmbedded(ref inputSubordds, this.Nsmgr, this.Gsd);
            foreach (XAttribute inputSubord in inputSubordds)
            {
                if (XmlConvert.ToBoolean(inputSubord.Value))
                {
                    // only support schema reports for the GSD to prevent duplicate identification for this check
                    if (Help.CheckSchemaVersion(inputSubord, this.SupportedGsdmlVersion))
                    {
                        string gsdCheckInterpretRep = Help.GetMessageString("M_0x00030031_1");
                        string xpath = Help.GetXPath(inputSubord);
                        IXmlLineInfo xmlInfo = inputSubord;
                        this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x00030031_1");
                    }
                }
            }

            return ret;
        }

        /// <summary>0x00030032: Consistency of MRP redundancy parameters.</summary>
        /// <returns>True, if check succeeded.</returns>
        protected virtual bool CheckCn_0X00030032()
        {
            IEnumerable<XElement> systemRedundancies = this.Gsd.Descendants(this.NamespaceGsdDef + "SystemRedundancy");
            Help.RemoveXElementsUnderEmbedded(ref systemRedundancies, this.Nsmgr, this.Gsd);
            foreach (XElement systemRedundancy in systemRedundancies)
            {
                string minRdhtSubordinate = Help.GetAttributeValueFromXElement(systemRedundancy, "MinRDHT");

                // Without MinRDHT the element is accepted as it is.
                if (string.IsNullOrEmpty(minRdhtSubordinate))
                {
                    // MinRDHT is optional
                }
                else
                {
                    ushort minRdht = XmlConvert.ToUInt16(minRdhtSubordinate);

                    string switchOverTimeVal = Help.GetAttributeValueFromXElement(systemRedundancy, "MaxSwitchOverTime");
                    ushort maxSwitchOverTime = XmlConvert.ToUInt16(switchOverTimeVal);

                    // MinRDHT must be at least MaxSwitchOverTime. For example, 100 against 200 is
                    // reported. The severity comes from ReportType_0x00030032.
                    if (minRdht < maxSwitchOverTime)
                    {
                        // only support schema reports for the GSD to prevent duplicate identification for this check
                        if (Help.CheckSchemaVersion(systemRedundancy, this.SupportedGsdmlVersion))
                        {
                            string gsdCheckInterpretRep = Help.GetMessageString("M_0x00030032_1");
                            string xpath = Help.GetXPath(systemRedundancy);
                            IXmlLineInfo xmlInfo = systemRedundancy;
                            this.Store.CreateAndAnnounceReport(this.ReportType_0x00030032, xmlInfo.LineNumber, xmlInfo.LinePosition, gsdCheckInterpretRep, xpath, ReportCategories.TypeSpecific, "0x00030032_1");
                        }
                    }
                }
            }

            return true;
        }
        #endregion checks
    }
}
