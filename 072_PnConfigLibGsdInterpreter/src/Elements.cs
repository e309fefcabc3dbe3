/*
 * Defines element names such as ISO15745Profile, DeviceIdentity and ModuleItem as string
 * constants. They run from the profile header through device identity, access points, modules,
 * submodules, record data, the F_ parameters, diagnosis, graphics and texts, to energy,
 * measurement, alarm and time entries. Each value is const, so it is copied into every use site at
 * compile time. A changed spelling takes effect only in code that is rebuilt.
 */
namespace PnConfigLib.Gsd.Interpreter
{
	/// <summary>
	/// The class is static and holds only literals, so it has no state and no initialisation order.
	/// </summary>
	internal static class Elements
	{
		#region [Fields]

		/// <summary>
		/// Identifiers with the s_ prefix spell their value differently, here with an upper-case
		/// ISO; every other identifier is identical to its value.
		/// </summary>
		public const string s_Iso15745Profile = "ISO15745Profile";
		public const string ProfileHeader = "ProfileHeader";
		public const string ProfileIdentification = "ProfileIdentification";
		public const string ProfileRevision = "ProfileRevision";
		public const string ProfileName = "ProfileName";
		public const string ProfileSource = "ProfileSource";
		public const string ProfileClassID = "ProfileClassID";
		public const string ProfileBody = "ProfileBody";
		/// <summary>
		/// The ISO15745 names keep the upper-case ISO; an == comparison on strings is ordinal and
		/// case-sensitive, so "Iso15745Reference" would not match.
		/// </summary>
		public const string s_Iso15745Reference = "ISO15745Reference";
		public const string s_Iso15745Part = "ISO15745Part";
		public const string ProfileTechnology = "ProfileTechnology";
		public const string s_Iso15745Edition = "ISO15745Edition";
		public const string DeviceIdentity = "DeviceIdentity";
		public const string InfoText = "InfoText";
		public const string VendorName = "VendorName";
		public const string DeviceFunction = "DeviceFunction";
		public const string Family = "Family";
		/// <summary>
		/// List and Item names come in pairs, such as DeviceAccessPointList and
		/// DeviceAccessPointItem; references to items, such as ModuleItemRef and GraphicItemRef,
		/// are separate strings again.
		/// </summary>
		public const string DeviceAccessPointList = "DeviceAccessPointList";
		public const string DeviceAccessPointItem = "DeviceAccessPointItem";
		public const string ModuleInfo = "ModuleInfo";
		public const string Name = "Name";
		public const string OrderNumber = "OrderNumber";
		public const string HardwareRelease = "HardwareRelease";
		public const string SoftwareRelease = "SoftwareRelease";
		/// <summary>
		/// IOConfigData and IOData keep the upper-case IO, but their identifiers equal their
		/// values, so they carry no s_ prefix.
		/// </summary>
		public const string IOConfigData = "IOConfigData";
		public const string UseableModules = "UseableModules";
		public const string ModuleItemRef = "ModuleItemRef";
		public const string VirtualSubmoduleList = "VirtualSubmoduleList";
		public const string VirtualSubmoduleItem = "VirtualSubmoduleItem";
		public const string IOData = "IOData";
		public const string Input = "Input";
		public const string Output = "Output";
		public const string DataItem = "DataItem";
		public const string RecordDataList = "RecordDataList";
		public const string ParameterRecordDataItem = "ParameterRecordDataItem";
		public const string Graphics = "Graphics";
		public const string GraphicItemRef = "GraphicItemRef";
		public const string ApplicationRelations = "ApplicationRelations";
		public const string TimingProperties = "TimingProperties";
		public const string ModuleList = "ModuleList";
		public const string ModuleItem = "ModuleItem";
		public const string ValueList = "ValueList";
		public const string ValueItem = "ValueItem";
		public const string Help = "Help";
		public const string Assignments = "Assignments";
		public const string Assign = "Assign";
		/// <summary>
		/// The diagnosis names come in several variants; an exact comparison tells them apart, but
		/// a Contains or EndsWith test for ChannelDiagItem would also match ExtChannelDiagItem,
		/// ProfileChannelDiagItem and SystemDefinedChannelDiagItem.
		/// </summary>
		public const string ChannelDiagList = "ChannelDiagList";
		public const string ChannelDiagItem = "ChannelDiagItem";
		public const string UnitDiagTypeList = "UnitDiagTypeList";
		public const string UnitDiagTypeItem = "UnitDiagTypeItem";
		public const string GraphicsList = "GraphicsList";
		public const string GraphicItem = "GraphicItem";
		public const string Embedded = "Embedded";
		public const string CategoryList = "CategoryList";
		public const string CategoryItem = "CategoryItem";
		public const string ExternalTextList = "ExternalTextList";
		public const string PrimaryLanguage = "PrimaryLanguage";
		public const string Language = "Language";
		public const string Text = "Text";
		public const string Ref = "Ref";
		public const string Const = "Const";
		public const string SystemDefinedSubmoduleList = "SystemDefinedSubmoduleList";
		public const string InterfaceSubmoduleItem = "InterfaceSubmoduleItem";
		public const string PortSubmoduleItem = "PortSubmoduleItem";
		/// <summary>
		/// The value keeps the underscore in RT_Class3Properties, which the identifier drops;
		/// s_RTClass3TimingProperties follows the same rule.
		/// </summary>
		public const string s_RTClass3Properties = "RT_Class3Properties";
		public const string IsochroneMode = "IsochroneMode";
		public const string SynchronisationMode = "SynchronisationMode";
		/// <summary>
		/// F_ParameterRecordDataItem differs from ParameterRecordDataItem only by its F_ prefix, so
		/// the two must stay distinct.
		/// </summary>
		public const string s_FParameterRecordDataItem = "F_ParameterRecordDataItem";
		public const string SubslotItem = "SubslotItem";
		public const string s_RTClass3TimingProperties = "RT_Class3TimingProperties";
		public const string BitDataItem = "BitDataItem";
		public const string DeviceSpecificTool = "DeviceSpecificTool";
		public const string ExtChannelDiagItem = "ExtChannelDiagItem";
		public const string SystemDefinedChannelDiagItem = "SystemDefinedChannelDiagItem";
		/// <summary>
		/// The F_ names keep their underscores and exact capitals: s_FIParCrc is "F_iPar_CRC" with
		/// a lower-case i, while s_FParCrc is "F_Par_CRC".
		/// </summary>
		public const string s_FCheckIPar = "F_Check_iPar";
		public const string s_FSil = "F_SIL";
		public const string s_FCrcLength = "F_CRC_Length";
		public const string s_FBlockID = "F_Block_ID";
		public const string s_FParVersion = "F_Par_Version";
		public const string s_FSourceAdd = "F_Source_Add";
		public const string s_FDestAdd = "F_Dest_Add";
		public const string s_FWdTime = "F_WD_Time";
		public const string s_FParCrc = "F_Par_CRC";
		public const string s_FIParCrc = "F_iPar_CRC";
		/// <summary>
		/// UseableSubmodules mirrors UseableModules, and SubmoduleItemRef mirrors ModuleItemRef.
		/// </summary>
		public const string UseableSubmodules = "UseableSubmodules";
		public const string SubmoduleList = "SubmoduleList";
		public const string SubmoduleItem = "SubmoduleItem";
		public const string SubmoduleItemRef = "SubmoduleItemRef";
		public const string SlotGroup = "SlotGroup";
		public const string SlotItem = "SlotItem";
		public const string MediaRedundancy = "MediaRedundancy";
		public const string ProfileUnitDiagTypeItem = "ProfileUnitDiagTypeItem";
		public const string ProfileExtChannelDiagItem = "ProfileExtChannelDiagItem";
		public const string ProfileChannelDiagItem = "ProfileChannelDiagItem";
		/// <summary>
		/// The value is "PROFIenergy", with upper-case PROFI and lower-case energy, which the
		/// identifier's casing does not follow.
		/// </summary>
		public const string s_ProfIenergy = "PROFIenergy";
		public const string SystemRedundancy = "SystemRedundancy";
		public const string MenuList = "MenuList";
		public const string MenuItem = "MenuItem";
		public const string MenuRef = "MenuRef";
		public const string ParameterRef = "ParameterRef";
		public const string SlotCluster = "SlotCluster";
		public const string ErrorCode2Value = "ErrorCode2Value";
		public const string ErrorCode2List = "ErrorCode2List";
		public const string ErrorCode2Item = "ErrorCode2Item";
		public const string Request = "Request";
		public const string CertificationInfo = "CertificationInfo";
		/// <summary>
		/// These two F_ names stand apart from the other F_ constants, so any code that covers
		/// every F_ name must include them as well.
		/// </summary>
		public const string s_FCrcSeed = "F_CRC_Seed";
		public const string s_FPassivation = "F_Passivation";
		public const string Channel = "Channel";
		public const string Data = "Data";
		public const string Quality = "Quality";
		/// <summary>
		/// The values keep the upper-case MAU that the identifiers write as Mau.
		/// </summary>
		public const string s_MauTypeList = "MAUTypeList";
		public const string s_MauTypeItem = "MAUTypeItem";
		public const string TimeSynchronisation = "TimeSynchronisation";
		public const string ReportingSystem = "ReportingSystem";
		public const string ReportingSystemEvents = "ReportingSystemEvents";
		public const string Observer = "Observer";
		/// <summary>
		/// The energy, measurement and alarm names follow the same List and Item pairing, and
		/// ChannelProcessAlarmItem has SystemDefined, Profile and Ext variants like the diagnosis
		/// names.
		/// </summary>
		public const string EnergySavingModeList = "EnergySavingModeList";
		public const string EnergySavingModeItem = "EnergySavingModeItem";
		public const string MeasurementList = "MeasurementList";
		public const string MeasurementItem = "MeasurementItem";
		public const string MeasurementValue = "MeasurementValue";
		public const string AssetManagement = "AssetManagement";
		public const string ChannelProcessAlarmList = "ChannelProcessAlarmList";
		public const string ChannelProcessAlarmItem = "ChannelProcessAlarmItem";
		public const string SystemDefinedChannelProcessAlarmItem = "SystemDefinedChannelProcessAlarmItem";
		public const string ProfileChannelProcessAlarmItem = "ProfileChannelProcessAlarmItem";
		public const string ExtChannelProcessAlarmList = "ExtChannelProcessAlarmList";
		public const string ExtChannelProcessAlarmItem = "ExtChannelProcessAlarmItem";
		public const string ProfileExtChannelProcessAlarmItem = "ProfileExtChannelProcessAlarmItem";
		public const string ProcessAlarmReasonAddValue = "ProcessAlarmReasonAddValue";
		public const string Interconnection = "Interconnection";
		public const string WorkingClock = "WorkingClock";
		public const string GlobalTime = "GlobalTime";
		/// <summary>
		/// CertificationInfoExt starts with CertificationInfo, so a StartsWith test for
		/// CertificationInfo would match both.
		/// </summary>
		public const string CertificationInfoExt = "CertificationInfoExt";

		#endregion
	}
}
