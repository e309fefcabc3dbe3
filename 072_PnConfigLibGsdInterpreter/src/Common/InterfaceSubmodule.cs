using PnConfigLib.Gsd.Interpreter.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PnConfigLib.Gsd.Interpreter.Common
{
    /// <summary>
    /// Represents a GSD interface submodule
    /// </summary>
    public class InterfaceSubmodule : SystemDefinedSubmoduleObject, GSDI.IInterfaceSubmodule, GSDI.IInterfaceSubmodule2, GSDI.IInterfaceSubmodule3, GSDI.IInterfaceSubmodule4, GSDI.IInterfaceSubmodule5, GSDI.ICompatibility
    {
        /// <summary>
        /// All list fields start as null rather than empty, which the getters report as "no entry
        /// specified".
        /// </summary>
        public InterfaceSubmodule()
        {
            m_SupportedRTClass = GSDI.RTClasses.GSDClass1;
            m_SupportedRTClasses = null;
            m_IsIsochroneModeSupported = false;
            m_TPllMax = 0;
            m_MaxBridgeDelay = 0;
            m_MaxNumberIRFrameData = 0;
            m_IsSynchronisationModeSupported = false;
            m_SupportedSynchronisationRole = GSDI.SynchronisationRoles.GSDSyncSlave;
            m_MaxLocalJitter = 0;
            m_Name = String.Empty;
            m_NameTextID = String.Empty;
            m_NetworkComponentDiagnosisSupported = false;
            m_SupportedProtocols = null;
            m_SupportedMibs = null;
            m_RTMediaRedundancySupported = false;
            m_MrSupportedRoles = null;
            m_IsMrpSupported = false;
            m_SupportedSyncProtocols = null;
            m_DcpBoundarySupported = false;
            m_PTPBoundarySupported = false;
            m_DcpHelloSupported = false;
            m_IsochroneModeInRTClasses = null;
            m_PermanentIPSuiteSupported = false;
            m_ParameterizationDisallowed = false;
            m_MulticastBoundarySupported = false;
            m_DelayMeasurementSupported = false;
            m_WriteableImRecords = null;
            // Fill always overwrites this value, so the default only holds for an object that was
            // never filled.
            m_AdditionalMRPProtocolsSupported = GSDI.AddProtocolsSupported.No;
            m_IsTransferSequenceDefined = false;
            m_ForwardingMode = null;
            m_AlignDfpSubframes = false;
            m_MrpdSupported = false;
            m_MrtSupported = false;
            m_RtClass3StartupMode = null;
            m_FragmentationType = GSDI.FragmentationTypes.GSDFragmentationTypeNone;
            m_MaxBridgeDelayFfw = 0;
            m_MaxDFPFeed = 0;
            m_IsMaxDFPFeed = false;
            m_MaxDFPFrames = 0;
            // These non-zero values are the defaults used when the table lacks the key. Per the
            // property comments, 160 and 9600 are in ns and MinFso 5000 is in ns.
            m_MaxRangeIrFrameId = 1024;
            m_MaxRedPeriodLength = 3875;
            m_MinFso = 5000;
            m_PeerToPeerJitter = 1000;
            m_DfpOutboundTruncationSupported = false;
            m_SupportedMultipleRoles = null;
            m_MaxMRPInstances = 0;
            m_IsSupportedMultipleRoles = false;
            m_IsMaxMRPInstances = false;
            m_MinRtc3Gap = 1120;
            m_MaxFrameStartTime = 1600;
            m_MinNrtGap = 960;
            m_MinYellowTime = 9600;
            m_YellowSafetyMargin = 160;
            m_IsMinRtc3Gap = false;
            m_IsMaxFrameStartTime = false;
            m_IsMinNrtGap = false;
            m_IsMinYellowTime = false;
            m_IsYellowSafetyMargin = false;
            m_PdevCombinedObjectSupported = false;
            m_MaxRetentionTime = 20000;
            m_DFPRedundantPathLayoutSupported = false;
            m_IsProfIenergySupported = false;
            m_IsIm5Supported = false;
            m_UsesStaticArpCacheEntries = false;
            m_DFPOutboundTruncationSupported = false;
        }

        private GSDI.RTClasses m_SupportedRTClass;
        private System.Collections.ArrayList m_SupportedRTClasses;
        private bool m_IsIsochroneModeSupported;
        private uint m_TPllMax;
        private uint m_MaxBridgeDelay;
        private uint m_MaxNumberIRFrameData;
        private bool m_IsSynchronisationModeSupported;
        private GSDI.SynchronisationRoles m_SupportedSynchronisationRole;
        private uint m_MaxLocalJitter;
        private string m_Name;
        private string m_NameTextID;
        private ApplicationRelations m_ApplicationRelations;
        private System.Collections.ArrayList m_ParameterRecordData;
        private bool m_NetworkComponentDiagnosisSupported;
        private System.Collections.ArrayList m_SupportedProtocols;
        private System.Collections.ArrayList m_SupportedMibs;
        private bool m_RTMediaRedundancySupported;
        private System.Collections.ArrayList m_MrSupportedRoles;
        private bool m_IsMrpSupported;
        private System.Collections.ArrayList m_SupportedSyncProtocols;
        private bool m_DcpBoundarySupported;
        private bool m_PTPBoundarySupported;
        private bool m_DcpHelloSupported;
        private bool m_PermanentIPSuiteSupported;
        private System.Collections.ArrayList m_IsochroneModeInRTClasses;
        private bool m_ParameterizationDisallowed;
        private bool m_MulticastBoundarySupported;
        private bool m_DelayMeasurementSupported;
        private System.Collections.Generic.List<uint> m_WriteableImRecords;
        private GSDI.AddProtocolsSupported m_AdditionalMRPProtocolsSupported;
        private bool m_IsTransferSequenceDefined;
        private System.Collections.ArrayList m_ForwardingMode;
        private bool m_AlignDfpSubframes;
        private uint m_MaxDFPFeed;
        private bool m_IsMaxDFPFeed;
        private uint m_MaxDFPFrames;
        private uint m_MaxBridgeDelayFfw;
        private bool m_IsMaxBridgeDelayFfw;
        private bool m_MrpdSupported;
        private bool m_MrtSupported;
        private System.Collections.ArrayList m_RtClass3StartupMode;
        private GSDI.FragmentationTypes m_FragmentationType;
        private uint m_MaxRangeIrFrameId;
        private uint m_MaxRedPeriodLength;
        private uint m_MinFso;
        private uint m_PeerToPeerJitter;
        private bool m_DfpOutboundTruncationSupported;
        private System.Collections.ArrayList m_SupportedMultipleRoles;
        private uint m_MaxMRPInstances;
        private bool m_IsSupportedMultipleRoles;
        private bool m_IsMaxMRPInstances;
        private uint m_MinRtc3Gap;
        private uint m_MaxFrameStartTime;
        private uint m_MinNrtGap;
        private uint m_MinYellowTime;
        private uint m_YellowSafetyMargin;
        private bool m_IsMinRtc3Gap;
        private bool m_IsMaxFrameStartTime;
        private bool m_IsMinNrtGap;
        private bool m_IsMinYellowTime;
        private bool m_IsYellowSafetyMargin;
        private bool m_PdevCombinedObjectSupported;
        private bool m_IsProfIenergySupported;
        private bool m_IsIm5Supported;
        private bool m_UsesStaticArpCacheEntries;
        private bool m_DFPOutboundTruncationSupported;
        private uint m_MaxRetentionTime;
        private bool m_IsOwnIPSetsStandardGateway;
        private bool m_DFPRedundantPathLayoutSupported;
        private bool m_AdditionalForwardingRulesSupported;
        private bool m_IsReportingSystem;
        private bool m_IsTimeSynchronisation;

        /// <summary>
        /// Contains the supported real-time class.
        /// </summary>
        public virtual GSDI.RTClasses SupportedRTClass
        {
            get
            {
                return m_SupportedRTClass;
            }
        }
        /// <summary>
        /// Contains the supported real-time classes as array or nothing if no entry is specified.
        /// </summary>
        public virtual System.Array SupportedRTClasses
        {
            get
            {
                // The getters for list fields return a new array copy, or null when the key was
                // never present. Callers cannot change the inner list through the result.
                return m_SupportedRTClasses != null ? m_SupportedRTClasses.ToArray() : null;
            }
        }
        /// <summary>
        /// Returns true if the  real-time class 3 isochronous mode is supported by the module/submodule.
        /// </summary>
        public virtual bool IsIsochroneModeSupported
        {
            get
            {
                return this.m_IsIsochroneModeSupported;
            }
        }
        /// <summary>
        /// Contains the maximum station delay of ring ports acc. to formula T_pllMax = 2x(MaxBridgeDelay+MaxLineDelay+MaxLineRxTx)
        /// </summary>
        public uint PllMax
        {
            get
            {
                return m_TPllMax;
            }
        }
        /// <summary>
        /// Specifies the runtime of RT frames in [ns] between two adjacent station ports. For the maximum reasonable value for MaxBridgeDelay see definition of MaxLineDelay
        /// </summary>
        public uint MaxBridgeDelay
        {
            get
            {
                return m_MaxBridgeDelay;
            }
        }
        /// <summary>
        /// % _SyncModeInterfaceSubmodule -> SupportedSynchronisationRole
        /// </summary>
        public virtual GSDI.SynchronisationRoles SupportedSynchronisationRole
        {
            get
            {
                return m_SupportedSynchronisationRole;
            }
        }

        public virtual ApplicationRelations ApplicationRelations
        {
            get
            {
                return m_ApplicationRelations;
            }
        }

        public virtual System.Array ParameterRecordData
        {
            get
            {
                return m_ParameterRecordData != null ? m_ParameterRecordData.ToArray() : null;
            }
        }
        public bool IsNetworkComponentDiagnosisSupported
        {
            get
            {
                return m_NetworkComponentDiagnosisSupported;
            }
        }
        /// <summary>
        /// % _DeviceTypeInterfaceSubmodule -> SupportedProtocols ("PNIO_V2_1" | "CIP" | ...)
        /// </summary>
        public virtual System.Array SupportedProtocols
        {
            get
            {
                return m_SupportedProtocols != null ? m_SupportedProtocols.ToArray() : null;
            }
        }
        /// <summary>
        /// Specifies the supported protocols for synchronisation. Valid values: "PTCP", "PNIO_V2_1" | ..
        /// </summary>
        public virtual System.Array SupportedSyncProtocols
        {
            get
            {
                return m_SupportedSyncProtocols != null ? m_SupportedSyncProtocols.ToArray() : null;
            }
        }
        /// <summary>
        /// boolean if device can eat dcp frames
        /// </summary>
        public bool IsDcpBoundarySupported
        {
            get
            {
                return m_DcpBoundarySupported;
            }
        }
        /// <summary>
        /// boolean if device can eat ptp frames
        /// </summary>
        public bool IsPTPBoundarySupported
        {
            get
            {
                return m_PTPBoundarySupported;
            }
        }
        /// <summary>
        /// boolean if device has a dcp hello state machine
        /// </summary>
        public bool IsDcpHelloSupported
        {
            get
            {
                return m_DcpHelloSupported;
            }
        }
        /// <summary>
        /// Specifies the supported roles, which can be "CLIENT", "MANAGER",  and / or  "MANAGER_AUTOMANAGER"
        /// </summary>
        public virtual System.Array MrSupportedRoles
        {
            get
            {
                return m_MrSupportedRoles != null ? m_MrSupportedRoles.ToArray() : null;
            }
        }
        /// <summary>
        /// boolean if device support MRP
        /// </summary>
        public bool IsMrpSupported
        {
            get
            {
                return m_IsMrpSupported;
            }
        }
        /// <summary>
        /// boolean if device ports are preset to disallow parameterization
        /// </summary>
        public bool IsParameterizationDisallowed
        {
            get
            {
                return m_ParameterizationDisallowed;
            }
        }
        /// <summary>
        /// Tells the Engineering Tools if the device can disable multicast traffic at its ports. When not set, no reliable information is available.
        /// </summary>
        public bool IsMulticastBoundarySupported
        {
            get
            {
                return m_MulticastBoundarySupported;
            }
        }
        /// <summary>
        /// It tells the Engineering Tools if the device can be used as delay measurement server or not. When not set, no reliable information is available.
        /// </summary>
        public bool IsDelayMeasurementSupported
        {
            get
            {
                return m_DelayMeasurementSupported;
            }
        }
        /// <summary>
        /// Value AddProtocolsSupported::No specifies that the device generator supports only MRP. This is the default value.
        /// Value AddProtocolsSupported::Yes specifies that the device generator supports the additional protocols MRPD and / or MRRT.
        /// Value AddProtocolsSupported::Unknown specifies that the value AddProtocolsSupported::Yes is assumed.
        /// See also: AddProtocolsSupported, Use process device MrpAdditionalProtocolSupport IsMrpdSupported, IsMrtSupported
        /// </summary>
        public GSDI.AddProtocolsSupported AdditionalMrpProtocolsSupportedExt
        {
            get
            {
                return m_AdditionalMRPProtocolsSupported;
            }
        }
        public virtual System.Array ForwardingMode
        {
            get
            {
                return m_ForwardingMode != null ? m_ForwardingMode.ToArray() : null;
            }
        }
        public bool IsMrpdSupported
        {
            get
            {
                return m_MrpdSupported;
            }
        }
        public bool IsMrtSupported
        {
            get
            {
                return m_MrtSupported;
            }
        }
        /// <summary>
        /// Specifies the startup modes. When not set, the Normal mode only is supported.
        /// Valid values: GSDI2.cStartupModeFast, GSDI2.cStartupModeLegacy| GSDI2.cStartupModeLegacyFast |GSDI2.cStartupModeNormal
        /// See Guideline for RT Class 3.
        /// </summary>
        public virtual System.Array RtClass3StartupMode
        {
            get
            {
                return m_RtClass3StartupMode != null ? m_RtClass3StartupMode.ToArray() : null;
            }
        }
        /// <summary>
        /// If set to true, the DFP Subframes shall be aligned to 4 octets.
        /// </summary>
        public bool AlignDfpSubframes
        {
            get
            {
                return m_AlignDfpSubframes;
            }
        }
        public virtual GSDI.FragmentationTypes FragmentationType
        {
            get
            {
                return m_FragmentationType;
            }
        }
        /// <summary>
        /// Specifies the maximum delay for forwarding frames in the submodule. For FFW see Technical Guidline. IsMaxBridgeDelayFFW must be set to true, when specifying MaxBridgeDelayFFW(30µs).
        /// </summary>
        public uint MaxBridgeDelayFfw
        {
            get
            {
                return m_MaxBridgeDelayFfw;
            }
        }
        public uint MaxDfpFeed
        {
            get
            {
                return m_MaxDFPFeed;
            }
        }
        public uint MaxDfpFrames
        {
            get
            {
                return m_MaxDFPFrames;
            }
        }
        /// <summary>
        /// Maximum peer to peer jitter between two IO devices. Only "1µs" IntAttr is defined. See also guideline for RT class 3.
        /// </summary>
        public uint PeerToPeerJitter
        {
            get
            {
                return m_PeerToPeerJitter;
            }
        }
        public bool DfpOutboundTruncationSupported
        {
            get
            {
                return m_DfpOutboundTruncationSupported;
            }
        }
        /// <summary>
        /// Minimum Frame Sending Offset (FSO) of IRT submodule in nanoseconds. The reduced Send Clock Factor shall be used.
        /// </summary>
        public uint MinFso
        {
            get
            {
                return m_MinFso;
            }
        }

        /// <summary>
        /// Yellow Safety Margin (YSM) of the device submodule. It indicates the minimum safety margin between a RTC3 Yellow Frame End (and an IR-Data Cycle End) and the start of the Yellow Outside Window.
        /// The default is <c>160ns</c>. See also guideline for RT class 3.
        /// </summary>
        public uint YellowSafetyMargin
        {
            get
            {
                return m_YellowSafetyMargin;
            }
        }
        /// <summary>
        /// The minimum Yellow Time (MinYellowTime) of the device submodule, during which the frame senders are allowed to send RTC3 or RTC2 Yellow Frames.
        /// The default is "9600ns". See also guideline for RT class 3.
        /// </summary>
        public uint MinYellowTime
        {
            get
            {
                return m_MinYellowTime;
            }
        }
        /// <summary>
        /// Maximum supported number of MRP instances per device in the range 2..16.
        /// </summary>
        public uint MaxMRPInstances
        {
            get
            {
                return m_MaxMRPInstances;
            }
        }
        /// <summary>
        /// String List of supported roles per device:
        /// <c>CLIENT  MANAGER  AUTOMANAGER</c>
        /// </summary>
        public virtual System.Array MrSupportedMultipleRoles
        {
            get
            {
                return m_SupportedMultipleRoles != null ? m_SupportedMultipleRoles.ToArray() : null;
            }
        }
        public bool IsMrSupportedMultipleRoles
        {
            get
            {
                return m_IsSupportedMultipleRoles;
            }
        }
        public uint MaxFrameStartTime
        {
            get
            {
                return m_MaxFrameStartTime;
            }
        }
        public uint MinNrtGap
        {
            get
            {
                return m_MinNrtGap;
            }
        }
        /// <summary>
        /// Specifies that PDEV combined object (PDEV + Manager) logic is supported by the station. Hence the station manages all its PDEV subslots. This logic is used for submodules within the IODeviceAccessPointItem but outside of the subslots.
        /// </summary>
        public bool PdevCombinedObjectSupported
        {
            get
            {
                return m_PdevCombinedObjectSupported;
            }
        }
        /// <summary>
        /// If set to true, the station supports Dfp Redundant Path Layout.
        /// </summary>
        public bool DFPRedundantPathLayoutSupported
        {
            get
            {
                return m_DFPRedundantPathLayoutSupported;
            }
        }

        /// <summary>
        /// This value specifies in milliseconds the maximum retention time RT, i.e. the time during which the data of a provider is retained after PDU expiry. This time is the sum of two components: RT = PAA + RTstart. PAA denotes the Provider Apply Algorithm time.
        /// The maximum value for PAA is the Cycle Period plus the  Jitter  determined by the up- or down-stream controllers in the system. RTstart is the time it takes for the application logic in the provider to apply fresh input data.
        /// </summary>

        public uint MaxRetentionTime
        {
            get
            {
                return m_MaxRetentionTime;
            }
        }

        /// <summary>
        /// TRUE: the device supports additional forwarding rules
        /// </summary>
        public bool AdditionalForwardingRulesSupported
        {
            get
            {
                return m_AdditionalForwardingRulesSupported;
            }
        }

        /// <summary>
        /// Fills the object's properties with the specified hashtable
        /// </summary>
        /// <param name="hash">Hashtable that contains the properties of the new object</param>
        internal override bool Fill(System.Collections.Hashtable hash)
        {
            bool rVal = true;
            string vKey = String.Empty;
            try
            {
                // This throw is caught by the handler below, so a null table makes Fill return
                // false instead of raising an exception.
                if (hash == null)
                    throw new FillException("The input hashtable parameter must not be 'null'!");

                // An entry of the wrong type is ignored silently and the constructor default is
                // kept; the same holds for every typed check below.
                vKey = "SupportedRTClass";
                if (hash.ContainsKey(vKey) && (hash[vKey] is GSDI.RTClasses))
                    m_SupportedRTClass = (GSDI.RTClasses)hash[vKey];
                Help.FillBoolVariable(hash, "IsIsochroneModeSupported", ref m_IsIsochroneModeSupported);
                Help.FillUintVariable(hash, "T_PLL_Max", ref m_TPllMax);
                Help.FillUintVariable(hash, "MaxBridgeDelay", ref m_MaxBridgeDelay);
                Help.FillBoolVariable(hash, "IsSynchronisationModeSupported", ref m_IsSynchronisationModeSupported);
                vKey = "SupportedSynchronisationRole";
                if (hash.ContainsKey(vKey) && (hash[vKey] is GSDI.SynchronisationRoles))
                    m_SupportedSynchronisationRole = (GSDI.SynchronisationRoles)hash[vKey];
                Help.FillUintVariable(hash, "MaxLocalJitter", ref m_MaxLocalJitter);
                Help.FillUintVariable(hash, "MaxNumberIRFrameData", ref m_MaxNumberIRFrameData);
                Help.FillStringVariable(hash, "Name", ref m_Name);
                Help.FillStringVariable(hash, "NameTextID", ref m_NameTextID);

                vKey = "ApplicationRelations";
                if (hash.ContainsKey(vKey) && (hash[vKey] is ApplicationRelations))
                    m_ApplicationRelations = hash[vKey] as ApplicationRelations;
                Help.FillArrayListVariable(hash, "ParameterRecordData", ref m_ParameterRecordData);
                Help.FillBoolVariable(hash, "IsNetworkComponentDiagnosisSupported", ref m_NetworkComponentDiagnosisSupported);
                Help.FillArrayListVariable(hash, "SupportedRT_Classes", ref m_SupportedRTClasses);
                Help.FillArrayListVariable(hash, "SupportedProtocols", ref m_SupportedProtocols);
                Help.FillArrayListVariable(hash, "SupportedMibs", ref m_SupportedMibs);
                Help.FillArrayListVariable(hash, "SupportedSyncProtocols", ref m_SupportedSyncProtocols);
                Help.FillBoolVariable(hash, "DCPBoundarySupported", ref m_DcpBoundarySupported);
                Help.FillBoolVariable(hash, "PTPBoundarySupported", ref m_PTPBoundarySupported);
                Help.FillBoolVariable(hash, "DCP_HelloSupported", ref m_DcpHelloSupported);
                Help.FillBoolVariable(hash, "RT_MediaRedundancySupported", ref m_RTMediaRedundancySupported);
                Help.FillArrayListVariable(hash, "MRSupportedRoles", ref m_MrSupportedRoles);
                Help.FillBoolVariable(hash, "IsMrpSupported", ref m_IsMrpSupported);
                Help.FillArrayListVariable(hash, "IsochroneModeInRT_Classes", ref m_IsochroneModeInRTClasses);
                Help.FillBoolVariable(hash, "PermanentIP_SuiteSupported", ref m_PermanentIPSuiteSupported);
                Help.FillBoolVariable(hash, "ParameterizationDisallowed", ref m_ParameterizationDisallowed);
                Help.FillBoolVariable(hash, "MulticastBoundarySupported", ref m_MulticastBoundarySupported);
                Help.FillBoolVariable(hash, "DelayMeasurementSupported", ref m_DelayMeasurementSupported);

                // A missing key or a non-bool value yields Unknown, which the summary of
                // AdditionalMrpProtocolsSupportedExt says is treated like Yes. The No set in the
                // constructor therefore never survives a Fill.
                vKey = "AdditionalMrpProtocolsSupported";
                if (hash.ContainsKey(vKey) && (hash[vKey] is bool))
                {
                    bool bVal = (bool)hash[vKey];
                    if (bVal)
                    {
                        m_AdditionalMRPProtocolsSupported = GSDI.AddProtocolsSupported.Yes;
                    }
                    else
                    {
                        m_AdditionalMRPProtocolsSupported = GSDI.AddProtocolsSupported.No;
                    }
                }
                else
                {
                    m_AdditionalMRPProtocolsSupported = GSDI.AddProtocolsSupported.Unknown;
                }

                vKey = "Writeable_IM_Records";
                // The list is kept by reference, not copied, so later changes to the table's list
                // are seen here.
                if (hash.ContainsKey(vKey) && (hash[vKey] is System.Collections.Generic.List<uint>))
                    m_WriteableImRecords = hash[vKey] as System.Collections.Generic.List<uint>;

                Help.FillArrayListVariable(hash, "StartupMode", ref m_RtClass3StartupMode);
                Help.FillArrayListVariable(hash, "ForwardingMode", ref m_ForwardingMode);
                Help.FillBoolVariable(hash, "MrpdSupported", ref m_MrpdSupported);
                Help.FillBoolVariable(hash, "MrtSupported", ref m_MrtSupported);
                Help.FillUintVariable(hash, "MaxBridgeDelayFFW", ref m_MaxBridgeDelayFfw);
                Help.FillBoolVariable(hash, "IsMaxBridgeDelayFFW", ref m_IsMaxBridgeDelayFfw);
                Help.FillUintVariable(hash, "MaxDFP_Feed", ref m_MaxDFPFeed);
                Help.FillBoolVariable(hash, "IsMaxDfpFeed", ref m_IsMaxDFPFeed);
                Help.FillUintVariable(hash, "MaxDFP_Frames", ref m_MaxDFPFrames);
                // The Fill helpers are expected to leave the field alone when a key is absent, so
                // the non-zero constructor defaults such as 1024 stay in effect for files that
                // omit the key.
                Help.FillUintVariable(hash, "MaxRangeIrFrameID", ref m_MaxRangeIrFrameId);
                Help.FillBoolVariable(hash, "AlignDFP_Subframes", ref m_AlignDfpSubframes);
                Help.FillUintVariable(hash, "PeerToPeerJitter", ref m_PeerToPeerJitter);
                Help.FillBoolVariable(hash, "DFP_OutboundTruncationSupported", ref m_DfpOutboundTruncationSupported);
                vKey = "FragmentationType";
                if (hash.ContainsKey(vKey) && (hash[vKey] is GSDI.FragmentationTypes))
                    m_FragmentationType = (GSDI.FragmentationTypes)hash[vKey];
                Help.FillUintVariable(hash, "MaxRedPeriodLength", ref m_MaxRedPeriodLength);
                Help.FillUintVariable(hash, "MinFSO", ref m_MinFso);
                Help.FillArrayListVariable(hash, "SupportedMultipleRoles", ref m_SupportedMultipleRoles);
                Help.FillBoolVariable(hash, "IsSupportedMultipleRoles", ref m_IsSupportedMultipleRoles);
                Help.FillUintVariable(hash, "MaxMRPInstances", ref m_MaxMRPInstances);
                Help.FillBoolVariable(hash, "IsMaxMRPInstances", ref m_IsMaxMRPInstances);
                Help.FillUintVariable(hash, "MinRTC3Gap", ref m_MinRtc3Gap);
                Help.FillBoolVariable(hash, "IsMinRTC3Gap", ref m_IsMinRtc3Gap);
                Help.FillUintVariable(hash, "MaxFrameStartTime", ref m_MaxFrameStartTime);
                Help.FillBoolVariable(hash, "IsMaxFrameStartTime", ref m_IsMaxFrameStartTime);
                Help.FillUintVariable(hash, "MinNRTGap", ref m_MinNrtGap);
                Help.FillBoolVariable(hash, "IsMinNRTGap", ref m_IsMinNrtGap);
                Help.FillUintVariable(hash, "MinYellowTime", ref m_MinYellowTime);
                Help.FillBoolVariable(hash, "IsMinYellowTime", ref m_IsMinYellowTime);
                Help.FillUintVariable(hash, "YellowSafetyMargin", ref m_YellowSafetyMargin);
                Help.FillBoolVariable(hash, "IsYellowSafetyMargin", ref m_IsYellowSafetyMargin);

                Help.FillBoolVariable(hash, "PDEV_CombinedObjectSupported", ref m_PdevCombinedObjectSupported);
                Help.FillBoolVariable(hash, "DFP_RedundantPathLayoutSupported", ref m_DFPRedundantPathLayoutSupported);
                Help.FillBoolVariable(hash, "PROFIenergySupported", ref m_IsProfIenergySupported);
                Help.FillBoolVariable(hash, "IM5_Supported", ref m_IsIm5Supported);
                Help.FillBoolVariable(hash, "UsesStaticARP_CacheEntries", ref m_UsesStaticArpCacheEntries);
                // This key is also read into m_DfpOutboundTruncationSupported above, so both
                // fields hold the same value after Fill; Serialize writes only this one.
                Help.FillBoolVariable(hash, "DFP_OutboundTruncationSupported", ref m_DFPOutboundTruncationSupported);
                Help.FillUintVariable(hash, "MaxRetentionTime", ref m_MaxRetentionTime);
                Help.FillBoolVariable(hash, "OwnIP_SetsStandardGateway", ref m_IsOwnIPSetsStandardGateway);
                Help.FillBoolVariable(hash, "AdditionalForwardingRulesSupported", ref m_AdditionalForwardingRulesSupported);
                Help.FillBoolVariable(hash, "ReportingSystem", ref m_IsReportingSystem);
                Help.FillBoolVariable(hash, "TimeSynchronisation", ref m_IsTimeSynchronisation);
                // Sorting runs after all keys are read, because ParameterRecordData is filled
                // earlier in this method.
                SortParameterRecordData();
                // Base members are filled last; a false result from the base becomes the return
                // value even though every field above was already set.
                rVal = base.Fill(hash);
            }
            catch (FillException)
            {
                rVal = false;
            }
            return rVal;
        }

        /// <summary>
        /// Check for transfer sequence enumeration defined.
        /// </summary>
        private void SortParameterRecordData()
        {
            // A null or empty list is left as it is, and then m_IsTransferSequenceDefined keeps
            // its previous value.
            if (m_ParameterRecordData != null)
            {
                // assume that all items have a transfer sequence definition @ compiletime
                if (m_ParameterRecordData.Count > 0)
                {
                    // The first record's TransferSequence decides the flag for the whole list; a
                    // non-zero value means transfer sequences are defined. The order of the other
                    // records is not checked.
                    m_IsTransferSequenceDefined = ((ParameterRecordData)m_ParameterRecordData[0]).TransferSequence != 0;
                    // Sort the RecordData array by index
                    SortedList slOrder = new SortedList();
                    // Every item is cast to RecordData; an item of any other type throws
                    // InvalidCastException here.
                    foreach (RecordData RecData1 in m_ParameterRecordData)
                        slOrder.Add(RecData1.Index, RecData1);
                    // Rebuilding the list from the sorted values leaves the records in ascending
                    // Index order, e.g. indexes 3, 1, 2 become 1, 2, 3. Serialize then writes them
                    // in that order.
                    m_ParameterRecordData = new ArrayList(slOrder.Values);
                }
            }
        }

        /// <summary>
        /// Wraps the members in a gsdobj element whose type attribute names this class.
        /// </summary>
        internal override bool Serialize(SerializeOptions option, ref System.Xml.XmlTextWriter writer)
        {
            writer.WriteStartElement("gsdobj");
            writer.WriteAttributeString("type", "InterfaceSubmodule");
            SerializeMembers(option, ref writer);
            writer.WriteEndElement();
            return true;
        }
        internal override bool SerializeMembers(SerializeOptions option, ref System.Xml.XmlTextWriter writer)
        {
            // Base members come first so the XML keeps a stable order: inherited properties, then
            // the interface ones.
            base.SerializeMembers(option, ref writer);
            // Properties
            Export.WriteEnumProperty(ref writer, "SupportedRTClass", m_SupportedRTClass.ToString(), "RTClasses");
            Export.WriteBooleanProperty(ref writer, "IsIsochroneModeSupported", m_IsIsochroneModeSupported);
            Export.WriteUint32Property(ref writer, "T_PLL_Max", m_TPllMax);
            Export.WriteUint32Property(ref writer, "MaxBridgeDelay", m_MaxBridgeDelay);
            Export.WriteBooleanProperty(ref writer, "IsSynchronisationModeSupported", m_IsSynchronisationModeSupported);
            Export.WriteEnumProperty(ref writer, "SupportedSynchronisationRole", m_SupportedSynchronisationRole.ToString(), "SynchronisationRoles");
            Export.WriteUint32Property(ref writer, "MaxLocalJitter", m_MaxLocalJitter);
            Export.WriteUint32Property(ref writer, "MaxNumberIRFrameData", m_MaxNumberIRFrameData);
            Export.WriteStringProperty(ref writer, "Name", m_Name);
            Export.WriteStringProperty(ref writer, "NameTextID", m_NameTextID);
            Export.WriteSimpleObjectProperty(option, ref writer, "ApplicationRelations", m_ApplicationRelations);
            Export.WriteSimpleObjectListProperty(option, ref writer, "ParameterRecordData", m_ParameterRecordData);
            // Several fields read by Fill, such as m_IsMinRtc3Gap pairs, are all written;
            // m_IsOwnIPSetsStandardGateway, m_AdditionalForwardingRulesSupported,
            // m_IsReportingSystem and m_IsTimeSynchronisation are not written by this method.
            Export.WriteArrayStringProperty(ref writer, "SupportedRT_Classes", m_SupportedRTClasses, true);
            Export.WriteBooleanProperty(ref writer, "IsNetworkComponentDiagnosisSupported", m_NetworkComponentDiagnosisSupported);
            Export.WriteArrayStringProperty(ref writer, "SupportedProtocols", m_SupportedProtocols, true);
            Export.WriteArrayStringProperty(ref writer, "SupportedMibs", m_SupportedMibs, true);
            Export.WriteBooleanProperty(ref writer, "RT_MediaRedundancySupported", m_RTMediaRedundancySupported);
            Export.WriteArrayStringProperty(ref writer, "MRSupportedRoles", m_MrSupportedRoles, true);
            Export.WriteArrayStringProperty(ref writer, "SupportedMultipleRoles", m_SupportedMultipleRoles, true);
            Export.WriteBooleanProperty(ref writer, "IsSupportedMultipleRoles", m_IsSupportedMultipleRoles);
            Export.WriteBooleanProperty(ref writer, "IsMrpSupported", m_IsMrpSupported);
            Export.WriteUint32Property(ref writer, "MaxMRPInstances", m_MaxMRPInstances);
            Export.WriteBooleanProperty(ref writer, "IsMaxMRPInstances", m_IsMaxMRPInstances);
            Export.WriteArrayStringProperty(ref writer, "SupportedSyncProtocols", m_SupportedSyncProtocols, true);
            Export.WriteBooleanProperty(ref writer, "DCPBoundarySupported", m_DcpBoundarySupported);
            Export.WriteBooleanProperty(ref writer, "PTPBoundarySupported", m_PTPBoundarySupported);
            Export.WriteBooleanProperty(ref writer, "DCP_HelloSupported", m_DcpHelloSupported);
            Export.WriteBooleanProperty(ref writer, "PermanentIP_SuiteSupported", m_PermanentIPSuiteSupported);
            Export.WriteArrayStringProperty(ref writer, "IsochroneModeInRT_Classes", m_IsochroneModeInRTClasses, true);
            Export.WriteBooleanProperty(ref writer, "ParameterizationDisallowed", m_ParameterizationDisallowed);
            Export.WriteBooleanProperty(ref writer, "MulticastBoundarySupported", m_MulticastBoundarySupported);
            Export.WriteBooleanProperty(ref writer, "DelayMeasurementSupported", m_DelayMeasurementSupported);
            // The enum is written as its numeric value, not as an enum property like the other
            // enums, so readers of the XML must expect a uint here.
            Export.WriteUint32Property(ref writer, "AdditionalMrpProtocolsSupported", (uint)this.m_AdditionalMRPProtocolsSupported);
            Export.WriteBooleanProperty(ref writer, "TransferSequence", m_IsTransferSequenceDefined);
            Export.WriteArrayUint32Property(ref writer, "Writeable_IM_Records", m_WriteableImRecords, true);
            Export.WriteArrayStringProperty(ref writer, "ForwardingMode", m_ForwardingMode, true);
            Export.WriteBooleanProperty(ref writer, "MrpdSupported", m_MrpdSupported);
            Export.WriteBooleanProperty(ref writer, "MrtSupported", m_MrtSupported);
            Export.WriteArrayStringProperty(ref writer, "StartupMode", m_RtClass3StartupMode, true);
            Export.WriteBooleanProperty(ref writer, "AlignDFP_Subframes", m_AlignDfpSubframes);
            Export.WriteEnumProperty(ref writer, "FragmentationType", m_FragmentationType.ToString(), "FragmentationTypes");
            // Each Is... flag is written before its value, so a reader can tell a given value
            // apart from the constructor default.
            Export.WriteBooleanProperty(ref writer, "IsMaxBridgeDelayFFW", m_IsMaxBridgeDelayFfw);
            Export.WriteUint32Property(ref writer, "MaxBridgeDelayFFW", m_MaxBridgeDelayFfw);
            Export.WriteBooleanProperty(ref writer, "IsMaxDfpFeed", m_IsMaxDFPFeed);
            Export.WriteUint32Property(ref writer, "MaxDFP_Feed", m_MaxDFPFeed);
            Export.WriteUint32Property(ref writer, "MaxDFP_Frames", m_MaxDFPFrames);
            Export.WriteUint32Property(ref writer, "MaxRangeIrFrameID", m_MaxRangeIrFrameId);
            Export.WriteUint32Property(ref writer, "MaxRedPeriodLength", m_MaxRedPeriodLength);
            Export.WriteUint32Property(ref writer, "MinFSO", m_MinFso);
            Export.WriteUint32Property(ref writer, "PeerToPeerJitter", m_PeerToPeerJitter);
            Export.WriteBooleanProperty(ref writer, "IsMinRTC3Gap", m_IsMinRtc3Gap);
            Export.WriteUint32Property(ref writer, "MinRTC3Gap", m_MinRtc3Gap);
            Export.WriteBooleanProperty(ref writer, "IsMaxFrameStartTime", m_IsMaxFrameStartTime);
            Export.WriteUint32Property(ref writer, "MaxFrameStartTime", m_MaxFrameStartTime);
            Export.WriteBooleanProperty(ref writer, "IsMinNRTGap", m_IsMinNrtGap);
            Export.WriteUint32Property(ref writer, "MinNRTGap", m_MinNrtGap);
            Export.WriteBooleanProperty(ref writer, "IsMinYellowTime", m_IsMinYellowTime);
            Export.WriteUint32Property(ref writer, "MinYellowTime", m_MinYellowTime);
            Export.WriteBooleanProperty(ref writer, "IsYellowSafetyMargin", m_IsYellowSafetyMargin);
            Export.WriteUint32Property(ref writer, "YellowSafetyMargin", m_YellowSafetyMargin);
            Export.WriteBooleanProperty(ref writer, "PDEV_CombinedObjectSupported", m_PdevCombinedObjectSupported);
            Export.WriteBooleanProperty(ref writer, "DFP_RedundantPathLayoutSupported", m_DFPRedundantPathLayoutSupported);
            Export.WriteBooleanProperty(ref writer, "PROFIenergySupported", m_IsProfIenergySupported);
            Export.WriteBooleanProperty(ref writer, "IM5_Supported", m_IsIm5Supported);
            Export.WriteBooleanProperty(ref writer, "UsesStaticARP_CacheEntries", m_UsesStaticArpCacheEntries);
            Export.WriteBooleanProperty(ref writer, "DFP_OutboundTruncationSupported", m_DFPOutboundTruncationSupported);
            Export.WriteUint32Property(ref writer, "MaxRetentionTime", m_MaxRetentionTime);
            return true;
        }
    }
}
