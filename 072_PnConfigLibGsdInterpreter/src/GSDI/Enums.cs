namespace GSDI
{
	/// <summary>
	/// Three-state flag, so that "not stated" (Unknown = 2) can be told apart from an explicit No.
	/// </summary>
	public enum AddProtocolsSupported
	{
		/// <summary>
		/// No
		/// </summary>
		No = 0,
		/// <summary>
		/// Yes
		/// </summary>
		Yes = 1,
		/// <summary>
		/// Unknown
		/// </summary>
		Unknown = 2,
	}

	/// <summary>
	/// The numbers 0..2 may be stored or compared outside this type, so changing them would change
	/// what existing values mean.
	/// </summary>
	public enum AddressAssignment
	{
		/// <summary>
		/// DCP
		/// </summary>
		GSDAddressassignmentDcp = 0,
		/// <summary>
		/// DHCP
		/// </summary>
		GSDAddressassignmentDhcp = 1,
		/// <summary>
		/// LOCAL
		/// </summary>
		GSDAddressassignmentLocal = 2
	}

	/// <summary>
	/// The members are not in numeric order and the values have gaps, such as 55/56 for the 64-bit
	/// types and 101 and up for composite types. Keep every number as it stands, because DataTypes
	/// uses the same numbers for the same names and values may be converted between the two.
	/// </summary>
	public enum DataItemTypes
	{
		/// <summary>
		/// No GSD datatype
		/// </summary>
		None = 0,
		/// <summary>
		/// Integer8
		/// </summary>
		GSDDtInteger8 = 2,
		/// <summary>
		/// Integer16
		/// </summary>
		GSDDtInteger16 = 3,
		/// <summary>
		/// Integer32
		/// </summary>
		GSDDtInteger32 = 4,
		/// <summary>
		/// Integer64
		/// </summary>
		GSDDtInteger64 = 55,
		/// <summary>
		/// Unsigned8
		/// </summary>
		GSDDtUnsigned8 = 5,
		/// <summary>
		/// Unsigned16
		/// </summary>
		GSDDtUnsigned16 = 6,
		/// <summary>
		/// Unsigned32
		/// </summary>
		GSDDtUnsigned32 = 7,
		/// <summary>
		/// Unsigned64
		/// </summary>
		GSDDtUnsigned64 = 56,
		/// <summary>
		/// Float32
		/// </summary>
		GSDDtFloat32 = 8,
		/// <summary>
		/// Float64
		/// </summary>
		GSDDtFloat64 = 15,
		/// <summary>
		/// Date
		/// </summary>
		GSDDtDate = 50,
		/// <summary>
		/// TimeOfDay (with indication)
		/// </summary>
		GSDDtTimeOfDayWithDateIndication = 12,
		/// <summary>
		/// TimeOfDay (without indication)
		/// </summary>
		GSDDtTimeOfDayWithoutDateIndication = 52,
		/// <summary>
		/// TimeDifference (with indication)
		/// </summary>
		GSDDtTimeDifferenceWithDateIndication = 53,
		/// <summary>
		/// TimeDifference (without indication)
		/// </summary>
		GSDDtTimeDifferenceWithoutDateIndication = 54,
		/// <summary>
		/// NetworkTime
		/// </summary>
		GSDDtNetworkTime = 58,
		/// <summary>
		/// NetworkTimeDifference
		/// </summary>
		GSDDtNetworkTimeDifference = 59,
		/// <summary>
		/// Visiblestring
		/// </summary>
		GSDDtVisibleString = 9,
		/// <summary>
		/// Octetstring
		/// </summary>
		GSDDtOctetString = 10,
		/// <summary>
		/// Float32Unsigned8
		/// </summary>
		GSDDtFloat32Unsigned8 = 101,
		/// <summary>
		/// MessageTrailer_4Byte
		/// </summary>
		GsddtFMessageTrailer4Byte = 110,
		/// <summary>
		/// MessageTrailer_5Byte
		/// </summary>
		GsddtFMessageTrailer5Byte = 111,
		/// <summary>
		/// Unsigned8Unsigned8
		/// </summary>
		GSDDtUnsigned8Unsigned8 = 102,
		/// <summary>
		/// Boolean
		/// </summary>
		GSDDtBoolean = 1,
		/// <summary>
		/// Unicodestring8
		/// </summary>
		GSDDtUnicodeString8 = 40,
		/// <summary>
		/// String61131
		/// </summary>
		GSDDtString61131 = 41,
		/// <summary>
		/// Wstring61131
		/// </summary>
		GSDDtWstring61131 = 42,
		/// <summary>
		/// TimeStamp
		/// </summary>
		GSDDtTimeStamp = 60,
		/// <summary>
		/// TimeStampDifference
		/// </summary>
		GSDDtTimeStampDifference = 61,
		/// <summary>
		/// TimeStampDifferenceShort
		/// </summary>
		GSDDtTimeStampDifferenceShort = 62,
		/// <summary>
		/// Octetstring2+Unsigned8
		/// </summary>
		GSDDtOctetString2Unsigned8 = 103,
		/// <summary>
		/// Unsigned16S
		/// </summary>
		GSDDtUnsigned16S = 104,
		/// <summary>
		/// Integer16S
		/// </summary>
		GSDDtInteger16S = 105,
		/// <summary>
		/// Unsigned8S
		/// </summary>
		GSDDtUnsigned8S = 106,
		/// <summary>
		/// Octetstring+S
		/// </summary>
		GSDDtOctetStringS = 107,
		/// <summary>
		/// n2
		/// </summary>
		GsddtN2 = 113,
		/// <summary>
		/// n4
		/// </summary>
		GsddtN4 = 114,
		/// <summary>
		/// v2
		/// </summary>
		GsddtV2 = 115,
		/// <summary>
		/// l2
		/// </summary>
		GsddtL2 = 116,
		/// <summary>
		/// r2
		/// </summary>
		GsddtR2 = 117,
		/// <summary>
		/// t2
		/// </summary>
		GsddtT2 = 118,
		/// <summary>
		/// t4
		/// </summary>
		GsddtT4 = 119,
		/// <summary>
		/// d2
		/// </summary>
		GsddtD2 = 120,
		/// <summary>
		/// e2
		/// </summary>
		GsddtE2 = 121,
		/// <summary>
		/// c4
		/// </summary>
		GsddtC4 = 122,
		/// <summary>
		/// x2
		/// </summary>
		GsddtX2 = 123,
		/// <summary>
		/// x4
		/// </summary>
		GsddtX4 = 124,
		/// <summary>
		/// Unipolar2_16 (16-bit unsigned multi-variable; Byte 0 MSB)
		/// </summary>
		GSDDtUnipolar216 = 125
	}

	/// <summary>
	/// Mirrors DataItemTypes number for number, plus Bit (0xFE) and BitArea (0xFF), which exist
	/// only here. A DataTypes value of 0xFE or 0xFF cast to DataItemTypes gives a number no member
	/// has.
	/// </summary>
	public enum DataTypes
	{
		/// <summary>
		/// No GSD datatype
		/// </summary>
		None = 0,
		/// <summary>
		/// Bit
		/// </summary>
		GSDBit = 0xFE,
		/// <summary>
		/// Bitarea
		/// </summary>
		GSDBitArea = 0xFF,
		/// <summary>
		/// Integer8
		/// </summary>
		GSDInteger8 = 2,
		/// <summary>
		/// Integer16
		/// </summary>
		GSDInteger16 = 3,
		/// <summary>
		/// Integer32
		/// </summary>
		GSDInteger32 = 4,
		/// <summary>
		/// Integer64
		/// </summary>
		GSDInteger64 = 55,
		/// <summary>
		/// Unsigned8
		/// </summary>
		GSDUnsigned8 = 5,
		/// <summary>
		/// Unsigned16
		/// </summary>
		GSDUnsigned16 = 6,
		/// <summary>
		/// Unsigned32
		/// </summary>
		GSDUnsigned32 = 7,
		/// <summary>
		/// Unsigned64
		/// </summary>
		GSDUnsigned64 = 56,
		/// <summary>
		/// Date
		/// </summary>
		GSDDate = 50,
		/// <summary>
		/// Float32
		/// </summary>
		GSDFloat32 = 8,
		/// <summary>
		/// Float64
		/// </summary>
		GSDFloat64 = 15,
		/// <summary>
		/// TimeOfDay (with indication)
		/// </summary>
		GSDTimeOfDayWithDateIndication = 12,
		/// <summary>
		/// TimeOfDay (without indication)
		/// </summary>
		GSDTimeOfDayWithoutDateIndication = 52,
		/// <summary>
		/// TimeDifference (with indication)
		/// </summary>
		GSDTimeDifferenceWithDateIndication = 53,
		/// <summary>
		/// TimeDifference (without indication)
		/// </summary>
		GSDTimeDifferenceWithoutDateIndication = 54,
		/// <summary>
		/// NetworkTime
		/// </summary>
		GSDNetworkTime = 58,
		/// <summary>
		/// NetworkTimeDifference
		/// </summary>
		GSDNetworkTimeDifference = 59,
		/// <summary>
		/// Visiblestring
		/// </summary>
		GSDVisibleString = 9,
		/// <summary>
		/// Octetstring
		/// </summary>
		GSDOctetString = 10,
		/// <summary>
		/// Float32Unsigned8
		/// </summary>
		GSDFloat32Unsigned8 = 101,
		/// <summary>
		/// MessageTrailer_4Byte
		/// </summary>
		GsdfMessageTrailer4Byte = 110,
		/// <summary>
		/// MessageTrailer_5Byte
		/// </summary>
		GsdfMessageTrailer5Byte = 111,
		/// <summary>
		/// Unsigned8Unsigned8
		/// </summary>
		GSDUnsigned8Unsigned8 = 102,
		/// <summary>
		/// Boolean
		/// </summary>
		GSDBoolean = 1,
		/// <summary>
		/// Unicodestring8
		/// </summary>
		GSDUnicodeString8 = 40,
		/// <summary>
		/// String61131
		/// </summary>
		GSDString61131 = 41,
		/// <summary>
		/// Wstring61131
		/// </summary>
		GSDWstring61131 = 42,
		/// <summary>
		/// TimeStamp
		/// </summary>
		GSDTimeStamp = 60,
		/// <summary>
		/// TimeStampDifference
		/// </summary>
		GSDTimeStampDifference = 61,
		/// <summary>
		/// TimeStampDifferenceShort
		/// </summary>
		GSDTimeStampDifferenceShort = 62,
		/// <summary>
		/// Octetstring2+Unsigned8
		/// </summary>
		GSDOctetString2Unsigned8 = 103,
		/// <summary>
		/// Unsigned16S
		/// </summary>
		GSDUnsigned16S = 104,
		/// <summary>
		/// Integer16S
		/// </summary>
		GSDInteger16S = 105,
		/// <summary>
		/// Unsigned8S
		/// </summary>
		GSDUnsigned8S = 106,
		/// <summary>
		/// Octetstring+S
		/// </summary>
		GSDOctetStringS = 107,
		/// <summary>
		/// n2
		/// </summary>
		Gsdn2 = 113,
		/// <summary>
		/// n4
		/// </summary>
		Gsdn4 = 114,
		/// <summary>
		/// v2
		/// </summary>
		Gsdv2 = 115,
		/// <summary>
		/// l2
		/// </summary>
		Gsdl2 = 116,
		/// <summary>
		/// r2
		/// </summary>
		Gsdr2 = 117,
		/// <summary>
		/// t2
		/// </summary>
		Gsdt2 = 118,
		/// <summary>
		/// t4
		/// </summary>
		Gsdt4 = 119,
		/// <summary>
		/// d2
		/// </summary>
		Gsdd2 = 120,
		/// <summary>
		/// e2
		/// </summary>
		Gsde2 = 121,
		/// <summary>
		/// c4
		/// </summary>
		Gsdc4 = 122,
		/// <summary>
		/// x2
		/// </summary>
		Gsdx2 = 123,
		/// <summary>
		/// x4
		/// </summary>
		Gsdx4 = 124,
		/// <summary>
		/// Unipolar2_16 (16-bit unsigned multi-variable; Byte 0 MSB)
		/// </summary>
		GSDUnipolar216 = 125
	}

	/// <summary>
	/// Zero means no class, so the default of a new field is None.
	/// </summary>
	public enum EntityClasses
	{
		/// <summary>
		/// None
		/// </summary>
		GSDEntityClassNone = 0,
		/// <summary>
		/// Class1
		/// </summary>
		GSDEntityClass1 = 1,
		/// <summary>
		/// Class2
		/// </summary>
		GSDEntityClass2 = 2,
		/// <summary>
		/// Class3
		/// </summary>
		GSDEntityClass3 = 3
	}

	public enum EntitySubclasses
	{
		/// <summary>
		/// None
		/// </summary>
		GSDEntitySubclassNone = 0,
		/// <summary>
		/// Subclass1
		/// </summary>
		GSDEntitySubclass1 = 1,
		/// <summary>
		/// Subclass2
		/// </summary>
		GSDEntitySubclass2 = 2
	}

	/// <summary>
	/// Zero is None; Dynamic and Static are 1 and 2.
	/// </summary>
	public enum FragmentationTypes
	{
		/// <summary>
		/// None
		/// </summary>
		GSDFragmentationTypeNone = 0,
		/// <summary>
		/// Dynamic
		/// </summary>
		GSDFragmentationTypeDynamic = 1,
		/// <summary>
		/// Static
		/// </summary>
		GSDFragmentationTypeStatic = 2
	}

	public enum GraphicTypes
	{
		/// <summary>
		/// DeviceSymbol
		/// </summary>
		GSDDeviceSymbol = 0,
		/// <summary>
		/// DeviceIcon
		/// </summary>
		GSDDeviceIcon = 1,
		/// <summary>
		/// ManufacturerSpecific
		/// </summary>
		GSDManufacturerSpecific = 2
	}

	/// <summary>
	/// The summaries pair each name with the opposite preference. The numbers 0 and 1 are what this
	/// type defines, so go by the value and not by the name.
	/// </summary>
	public enum IOConsistencies
	{
		/// <summary>
		/// Prefer consistency over type
		/// </summary>
		GSDType = 0,
		/// <summary>
		/// Prefer type over consistency
		/// </summary>
		GSDComplete = 1
	}

	/// <summary>
	/// Up (1) and Down (2) are single bits, and Upanddown is 3, their bitwise OR, even though the
	/// enum is not marked as flags.
	/// </summary>
	public enum LinkStateDiagnosisCapabilities
	{
		/// <summary>
		/// None
		/// </summary>
		GSDLsdcNone = 0,
		/// <summary>
		/// Up
		/// </summary>
		GSDLsdcUp = 1,
		/// <summary>
		/// Down
		/// </summary>
		GSDLsdcDown = 2,
		/// <summary>
		/// Upanddown
		/// </summary>
		GSDLsdcUpanddown = 3
	}

	public enum MainFamilies
	{
		/// <summary>
		/// General
		/// </summary>
		GSDMfGeneral = 0,
		/// <summary>
		/// Drives
		/// </summary>
		GSDMfDrives = 1,
		/// <summary>
		/// Switchingdevices
		/// </summary>
		GSDMfSwitchingDevices = 2,
		/// <summary>
		/// IO
		/// </summary>
		GsdmfIO = 3,
		/// <summary>
		/// Valves
		/// </summary>
		GSDMfValves = 4,
		/// <summary>
		/// Controllers
		/// </summary>
		GSDMfControllers = 5,
		/// <summary>
		/// HMI
		/// </summary>
		GSDMfHmi = 6,
		/// <summary>
		/// Encoders
		/// </summary>
		GSDMfEncoders = 7,
		/// <summary>
		/// NC/RC
		/// </summary>
		GSDMfNcRc = 8,
		/// <summary>
		/// Gateway
		/// </summary>
		GSDMfGateway = 9,
		/// <summary>
		/// PLCs
		/// </summary>
		GSDMfPlCs = 10,
		/// <summary>
		/// IdentSystems
		/// </summary>
		GSDMfIdentSystems = 11,
		/// <summary>
		/// PAProfiles
		/// </summary>
		GSDMfPaProfiles = 12,
		/// <summary>
		/// NetworkComponents
		/// </summary>
		GSDMfNetworkComponents = 13,
		/// <summary>
		/// Sensors
		/// </summary>
		GSDMfSensors = 14,
		/// <summary>
		/// Preconfiguredstation
		/// </summary>
		GSDMfPreconfiguredStation = 15
	}

	/// <summary>
	/// The numbers are sparse (16, 18, 22...), so they cannot be used as a 0-based index; check
	/// with Enum.IsDefined when converting from raw numbers.
	/// </summary>
	public enum MauTypes
	{
		/// <summary>
		/// None
		/// </summary>
		GSDMauNone = 0,
		/// <summary>
		/// 100BASETXFD
		/// </summary>
		GSDMau100Basetxfd = 16,
		/// <summary>
		/// 100BASEFXFD
		/// </summary>
		GSDMau100Basefxfd = 18,
		/// <summary>
		/// 1000BASEXFD
		/// </summary>
		GSDMau1000Basexfd = 22,
		/// <summary>
		/// 1000BASELXFD
		/// </summary>
		GSDMau1000Baselxfd = 24,
		/// <summary>
		/// 1000BASESXFD
		/// </summary>
		GSDMau1000Basesxfd = 26,
		/// <summary>
		/// 1000BASETFD
		/// </summary>
		GSDMau1000Basetfd = 30,
		/// <summary>
		/// 10GIGBASEFX
		/// </summary>
		GSDMau10GigBasefx = 31		
	}

	public enum MediaRedundancyRoles
	{
		/// <summary>
		/// None
		/// </summary>
		GSDMrRoleNone = 0,
		/// <summary>
		/// Client
		/// </summary>
		GSDClient = 1,
		/// <summary>
		/// Manager
		/// </summary>
		GSDManager = 2,
		/// <summary>
		/// ManagerAuto
		/// </summary>
		GSDManagerAuto = 3,
		/// <summary>
		/// Off
		/// </summary>
		GSDOff = 4
	}

	/// <summary>
	/// CommonAndStructure is 1, which lies between NoModel and the single options. The numbers
	/// cannot be read as a bit combination of Structure (2) and Common (3).
	/// </summary>
	public enum ModelOptions
	{
		/// <summary>
		/// No model
		/// </summary>
		GSDNoModel = 0,
		/// <summary>
		/// structure and common
		/// </summary>
		GSDCommonAndStructure = 1,
		/// <summary>
		/// structure
		/// </summary>
		GSDStructure = 2,
		/// <summary>
		/// common
		/// </summary>
		GSDCommon = 3
	}

	/// <summary>
	/// The numbers have gaps (2, 4 and 5 are not used), so arithmetic on these values is not valid.
	/// </summary>
	public enum ModuleTypes
	{
		/// <summary>
		/// No module type
		/// </summary>
		GSDNoModuleType = 0,
		/// <summary>
		/// Device access point
		/// </summary>
		GSDDeviceAccessPoint = 1,
		/// <summary>
		/// Module
		/// </summary>
		GSDModule = 3,
		/// <summary>
		/// Virtual submodule
		/// </summary>
		GSDVirtualSubmodule = 6
	}

	public enum ObserverTypes
	{
		/// <summary>
		/// DigitalInput
		/// </summary>
		GSDDigitalInput = 0
	}

	/// <summary>
	/// Zero is None, so a default value reads as having no class.
	/// </summary>
	public enum RTClasses
	{
		/// <summary>
		/// None
		/// </summary>
		GSDClassNone = 0,
		/// <summary>
		/// Class1
		/// </summary>
		GSDClass1 = 1,
		/// <summary>
		/// Class2
		/// </summary>
		GSDClass2 = 2,
		/// <summary>
		/// Class3
		/// </summary>
		GSDClass3 = 3
	}

	public enum RedundancyDeviceTypes
	{
		/// <summary>
		/// None
		/// </summary>
		GSDDeviceTypeNone = 0,
		/// <summary>
		/// S2
		/// </summary>
		GSDDeviceTypeS2 = 1,
		/// <summary>
		/// R2
		/// </summary>
		GSDDeviceTypeR2 = 2,
		/// <summary>
		/// R1
		/// </summary>
		GSDDeviceTypeR1 = 3
	}

	/// <summary>
	/// MinorError is 4, after Error, so any ordering by numeric value places it above Error. All
	/// (0) is not a severity level.
	/// </summary>
	public enum ReportTypes
	{
		GsdrtAll = 0,
		GsdrtInfo = 1,
		GsdrtWarning = 2,
		GsdrtError = 3,
		GsdrtMinorError = 4
	}

	public enum ShortPreamble100MBitSupported
	{
		/// <summary>
		/// No
		/// </summary>
		No = 0,
		/// <summary>
		/// Yes
		/// </summary>
		Yes = 1,
		/// <summary>
		/// Unknown
		/// </summary>
		Unknown = 2,
	}

	/// <summary>
	/// Values 1..5 are separate named roles and not bit combinations: 3 is named master-and-slave,
	/// but 5 is not 4|1 in that sense.
	/// </summary>
	public enum SynchronisationRoles
	{
		/// <summary>
		/// None
		/// </summary>
		GSDSyncRoleNone = 0,
		/// <summary>
		/// Master
		/// </summary>
		GSDSyncMaster = 1,
		/// <summary>
		/// Slave
		/// </summary>
		GSDSyncSlave = 2,
		/// <summary>
		/// MasterandSlave
		/// </summary>
		GSDSyncMasterAndSyncSlave = 3,
		/// <summary>
		/// RedundantMaster
		/// </summary>
		GSDSyncMasterRedundant = 4,
		/// <summary>
		/// RedundantMasterandSlave
		/// </summary>
		GSDSyncMasterRedundantAndSyncSlave = 5,
	}

	/// <summary>
	/// All is 0 and is also the default value.
	/// </summary>
	public enum SystemDefinedSubmoduleTypes
	{
		/// <summary>
		/// All
		/// </summary>
		GSDAll = 0,
		/// <summary>
		/// Interface
		/// </summary>
		GSDInterface = 1,
		/// <summary>
		/// Port
		/// </summary>
		GSDPort = 2
	}

	public enum ValueTypes
	{
		/// <summary>
		/// Concrete
		/// </summary>
		GSDConcrete = 0,
		/// <summary>
		/// Area
		/// </summary>
		GSDArea = 1
	}
}
