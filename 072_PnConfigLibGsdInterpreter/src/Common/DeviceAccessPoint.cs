namespace PnConfigLib.Gsd.Interpreter.Common
{
	using System;
	using System.Collections;
	using System.Xml;
	using GSDI;

	/// <summary>
	/// Represents a device access point.
	/// </summary>
	public class DeviceAccessPoint : ModuleObject, IDeviceAccessPoint, IDeviceAccessPoint2, IDeviceAccessPoint3, IDeviceAccessPoint4, IDeviceAccessPoint5, IDeviceAccessPoint6, ICompatibility
	{
		#region Private fields
		private ArrayList m_VirtualSubmodules;
		private System.Collections.Generic.List<uint> m_PhysicalSlots;
		private ArrayList m_Modules;
		private SortedList m_ModuleQuickFinder;
		private SortedList m_SubmoduleQuickFinder;
		private ArrayList m_DefaultModules;
		private SortedList m_ModulePlugDataDictionary;
		private string m_ImplementationType;
		private uint m_MinDeviceInterval;
		private IOConfigData m_IOConfigData;
		private ApplicationRelations m_ApplicationRelations;
		private string m_DnsCompatibleName;
		private uint m_ObjectUUIDLocalIndex;
		private bool m_ExtendedAddressAssignmentSupported;
		private ModulePlugData m_PlugData;
		private ArrayList m_SystemDefinedSubmodulesArrayList;
		private ArrayList m_Slots;
		private ArrayList m_Subslots;
		private string m_RequiredSchemaVersion;
		private bool m_MultipleWriteSupported;
		private bool m_IOXSRequired;
		private string m_DeviceSpecificToolName;
		private string m_DeviceSpecificToolDescription;
		private ArrayList m_AddressAssignment;
		private System.Collections.Generic.List<uint> m_PhysicalSubslots;
		private ArrayList m_PhysicalSubmodules;
		private SortedList m_SubmodulePlugDataDictionary;
		private uint m_RemoteApplicationTimeout;
		private bool m_ParameterizationSpeedupSupported;
		private uint m_PowerOnToCommReady;
		private uint m_MaxSupportedRecordSize;
		private bool m_NameOfStationNotTransferable;
		private bool m_SharedDeviceSupported;
		private bool m_SharedInputSupported;
		private bool m_DeviceAccessSupported;
		private string m_WebServer;
		private SystemRedundancy m_SystemRedundancy;
		private bool m_CirSupported;
		private bool m_AutoConfigurationSupported;
		private bool m_IsLldpnoDSupported;
		private string m_PnIoVersion;
		private bool m_CheckDeviceIDAllowed;
		private bool m_PrmBeginPrmEndSequenceSupported;
		private bool m_IsProfIenergySupported;
		private uint m_NumberOfDeviceAccessAr;
		private bool m_IsAdaptsRealIdentification;
		private bool m_IsAssetManagement;
		private uint m_NumberOfSubmodules;
		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		public DeviceAccessPoint()
		{
			this.m_ImplementationType = string.Empty;
			this.m_MinDeviceInterval = 0;
			this.m_DnsCompatibleName = string.Empty;
			this.m_ObjectUUIDLocalIndex = 0;
			this.m_ExtendedAddressAssignmentSupported = false;
			this.m_RequiredSchemaVersion = string.Empty;
			this.m_MultipleWriteSupported = false;
			this.m_IOXSRequired = true;
			this.m_DeviceSpecificToolName = string.Empty;
			this.m_DeviceSpecificToolDescription = string.Empty;
			this.m_AddressAssignment = null;
			this.m_RemoteApplicationTimeout = 0;
			this.m_ParameterizationSpeedupSupported = false;
			this.m_PowerOnToCommReady = 0;
			this.m_MaxSupportedRecordSize = 0;
			this.m_NameOfStationNotTransferable = false;
			this.m_SharedDeviceSupported = false;
			this.m_SharedInputSupported = false;
			this.m_DeviceAccessSupported = false;
			this.m_WebServer = string.Empty;
			this.m_CheckDeviceIDAllowed = false;
			this.m_PrmBeginPrmEndSequenceSupported = false;
			this.m_IsProfIenergySupported = false;
			this.m_NumberOfDeviceAccessAr = 0;
			this.m_IsAdaptsRealIdentification = false;
			this.m_IsAssetManagement = false;
			this.m_NumberOfSubmodules = 0;
		}

		/// <summary>
		/// Gets all physical subslots as an array of numbers.
		/// </summary>
		public virtual Array PhysicalSubslots
		{
			get
			{
				// Copies the uint list into a new ArrayList so callers get an untyped array and
				// cannot modify the stored list.
				return (this.m_PhysicalSubslots != null) ? (new ArrayList(this.m_PhysicalSubslots)).ToArray() : null;
			}
		}

		/// <summary>
		/// Gets the modules of a device as a list of strings.
		/// </summary>
		public virtual Array Modules
		{
			get
			{
				// ToArray returns a fresh copy on each call, so changing the returned array never
				// changes the access point.
				return (this.m_Modules != null) ? this.m_Modules.ToArray() : null;
			}
		}

		/// <summary>
		/// Gets the module plug data as a dictionary for further information of a module.
		/// </summary>
		public virtual IDictionary ModulePlugDataDictionary
		{
			// Returns the live dictionary rather than a copy, so callers can change what
			// GetModulePlugData later returns.
			get { return this.m_ModulePlugDataDictionary; }
		}

		/// <summary>
		/// Gets the submodule plug data as a dictionary for further information of a submodule.
		/// </summary>
		public virtual IDictionary SubmodulePlugDataDictionary
		{
			get { return this.m_SubmodulePlugDataDictionary; }
		}

		/// <summary>
		/// Gets the minimum device interval of the device access point.
		/// </summary>
		public uint MinDeviceInterval
		{
			get { return this.m_MinDeviceInterval; }
		}

		/// <summary>
		/// Gets the input and output configuration of the device access point.
		/// </summary>
		public virtual IOConfigData IOConfigData
		{
			get { return this.m_IOConfigData; }
		}

		/// <summary>
		/// Gets UUID used for DAP (only used in GSDML files)
		/// </summary>
		public uint ObjectUUIDLocalIndex
		{
			get { return this.m_ObjectUUIDLocalIndex; }
		}

		/// <summary>
		/// Gets flag indicating if the extended address assignment is supported.
		/// </summary>
		public bool IsExtendedAddressAssignmentSupported
		{
			get { return this.m_ExtendedAddressAssignmentSupported; }
		}

		/// <summary>
		/// Gets the application relations.
		/// </summary>
		public virtual ApplicationRelations ApplicationRelations
		{
			get { return this.m_ApplicationRelations; }
		}

		/// <summary>
		/// Gets the plug data.
		/// </summary>
		public virtual ModulePlugData PlugData
		{
			get { return this.m_PlugData; }
		}

		/// <summary>
		/// Gets all virtual submodules as an array of defines.
		/// </summary>
		public virtual Array VirtualSubmodules
		{
			get
			{
				return (this.m_VirtualSubmodules != null) ? this.m_VirtualSubmodules.ToArray() : null;
			}
		}

		/// <summary>
		/// Gets all physical submodules as an array of defines.
		/// </summary>
		public virtual Array PhysicalSubmodules
		{
			get
			{
				return (this.m_PhysicalSubmodules != null) ? this.m_PhysicalSubmodules.ToArray() : null;
			}
		}

		/// <summary>
		/// Gets system defined submodules as an array of defines.
		/// </summary>
		public virtual Array SystemDefinedSubmodulesArray
		{
			get
			{
				return (this.m_SystemDefinedSubmodulesArrayList != null) ? this.m_SystemDefinedSubmodulesArrayList.ToArray() : null;
			}
		}

		/// <summary>
		/// Gets all slots as a list of strings.
		/// </summary>
		public virtual Array Slots
		{
			get
			{
				return (this.m_Slots != null) ? this.m_Slots.ToArray() : null;
			}
		}

		/// <summary>
		/// Gets all subslots as a list of strings.
		/// </summary>
		public virtual Array Subslots
		{
			get { return (this.m_Subslots != null) ? this.m_Subslots.ToArray() : null; }
		}

		/// <summary>
		/// Gets flag indicating if multiple write is supported.
		/// </summary>
		public bool IsMultipleWriteSupported
		{
			get { return this.m_MultipleWriteSupported; }
		}

		/// <summary>
		/// Gets flag indicating if IOXS is required.
		/// </summary>
		public bool IsIOXSRequired
		{
			get { return this.m_IOXSRequired; }
		}

		/// <summary>
		/// Gets the address assignment.
		/// </summary>
		public virtual Array AddressAssignment
		{
			get { return (this.m_AddressAssignment != null) ? this.m_AddressAssignment.ToArray() : null; }
		}

		/// <summary>
		/// Gets flag indicating if the parameterization speedup is supported.
		/// </summary>
		public bool IsParameterizationSpeedupSupported
		{
			get { return this.m_ParameterizationSpeedupSupported; }
		}

		/// <summary>
		/// Gets flag indicating if the name of station can be transferred.
		/// </summary>
		public bool IsNameOfStationNotTransferable
		{
			get { return this.m_NameOfStationNotTransferable; }
		}

		/// <summary>
		/// Gets the value of maximum supported record size.
		/// </summary>
		public uint MaxSupportedRecordSize
		{
			get { return this.m_MaxSupportedRecordSize; }
		}

		/// <summary>
		/// Gets flag indicating whether shared device is supported or not.
		/// </summary>
		public bool IsSharedDeviceSupported
		{
			get { return this.m_SharedDeviceSupported; }
		}

		/// <summary>
		/// Gets flag indicating whether shared input is supported or not.
		/// </summary>
		public bool IsSharedInputSupported
		{
			get { return this.m_SharedInputSupported; }
		}

		/// <summary>
		/// Gets flag indicating whether the device access is supported or not.
		/// </summary>
		public bool IsDeviceAccessSupported
		{
			get { return this.m_DeviceAccessSupported; }
		}

		/// <summary>
		/// Gets flag indicating if LLDP-NoD is supported.
		/// </summary>
		public bool IsLldpnoDSupported
		{
			get { return this.m_IsLldpnoDSupported; }
		}
		/// <summary>
		/// Gets flag indicating if it is allowed to check device ID.
		/// </summary>
		public bool IsCheckDeviceIDAllowed
		{
			get { return this.m_CheckDeviceIDAllowed; }
		}

		/// <summary>
		/// Gets the number of device access AR.
		/// </summary>
		public uint NumberOfDeviceAccessAr
		{
			get { return this.m_NumberOfDeviceAccessAr; }
		}

		/// <summary>
		/// Gets the number of the submodules.
		/// </summary>
		public uint NumberOfSubmodules
		{
			get { return this.m_NumberOfSubmodules; }
		}

		/// <summary>
		/// Gets the module plug data of a module.
		/// </summary>
		/// <param name="bstrModuleGsdID">The GSD-ID of the module</param>
		/// <returns>The corresponding module plug data</returns>
		public virtual ModulePlugData GetModulePlugData(string bstrModuleGsdID)
		{
			// Keys are looked up with whitespace collapsed, so an ID that differs only in spacing
			// still finds the entry stored under its collapsed form.
			string key = Help.CollapseWhitespace(bstrModuleGsdID);
			// Returns null both when no plug data was filled and when the ID is unknown, so
			// callers cannot tell these cases apart.
			if ((this.m_ModulePlugDataDictionary != null) && (this.m_ModulePlugDataDictionary.ContainsKey(key)))
			{
				return this.m_ModulePlugDataDictionary[key] as ModulePlugData;
			}

			return null;
		}

		/// <summary>
		/// Gets the submodule plug data of a submodule.
		/// </summary>
		/// <param name="bstrModuleGsdID">The GSD-ID of the submodule</param>
		/// <returns>The corresponding submodule plug data</returns>
		public virtual ModulePlugData GetSubmodulePlugData(string bstrModuleGsdID)
		{
			// Same whitespace collapsing as the module lookup, but against the separate submodule
			// dictionary.
			string key = Help.CollapseWhitespace(bstrModuleGsdID);
			if ((this.m_SubmodulePlugDataDictionary != null) && (this.m_SubmodulePlugDataDictionary.ContainsKey(key)))
			{
				return this.m_SubmodulePlugDataDictionary[key] as ModulePlugData;
			}

			return null;
		}

		/// <summary>
		/// Detects system defined submodules(GSD interfaces/GSD interface submodule / GSD port / GSD port submodule) in the list, which is identified by input parameter.
		/// </summary>
		/// <param name="lType">This parameter indicates system defined submodule that has been searched in the list.</param>
		/// <returns>TRUE- information is available, FALSE- information is not available</returns>
		public virtual bool HasSystemDefinedSubmodules(SystemDefinedSubmoduleTypes lType)
		{
			// Each read of SystemDefinedSubmodulesArray builds a new array, so the check and the
			// loop below each make their own copy.
			if (this.SystemDefinedSubmodulesArray == null)
			{
				return false;
			}

			// The foreach casts every element to SystemDefinedSubmoduleObject, so any other
			// element type throws InvalidCastException here.
			foreach (SystemDefinedSubmoduleObject obj in this.SystemDefinedSubmodulesArray)
			{
				// GSDAll matches the first interface or port submodule found, and any other type
				// value matches only its own kind.
				if (((lType == SystemDefinedSubmoduleTypes.GSDAll) || (lType == SystemDefinedSubmoduleTypes.GSDInterface)) && (obj is InterfaceSubmodule))
				{
					return true;
				}

				if (((lType == SystemDefinedSubmoduleTypes.GSDAll) || (lType == SystemDefinedSubmoduleTypes.GSDPort)) && (obj is PortSubmodule))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Gets the system defined submodules.
		/// </summary>
		/// <param name="lType">System defined submodule : GSD interfaces/GSD interface submodule / GSD port / GSD port submodule.</param>
		/// <returns>An array of system defined submodule if the list exists.</returns>
		public virtual Array GetSystemDefinedSubmodules(SystemDefinedSubmoduleTypes lType)
		{
			if (this.SystemDefinedSubmodulesArray == null)
			{
				return null;
			}

			// GSDAll returns every element unfiltered, including elements that are neither
			// interface nor port submodules.
			if (lType == SystemDefinedSubmoduleTypes.GSDAll)
			{
				return this.SystemDefinedSubmodulesArray;
			}

			ArrayList modelistSysmod = new ArrayList();
			foreach (SystemDefinedSubmoduleObject sysmod in this.SystemDefinedSubmodulesArray)
			{
				if ((lType == SystemDefinedSubmoduleTypes.GSDInterface) && (sysmod is InterfaceSubmodule))
				{
					modelistSysmod.Add(sysmod);
				}

				if ((lType == SystemDefinedSubmoduleTypes.GSDPort) && (sysmod is PortSubmodule))
				{
					modelistSysmod.Add(sysmod);
				}
			}

			// An empty match gives null rather than an empty array, so callers must handle null
			// for "none found".
			if (modelistSysmod.Count > 0)
			{
				return modelistSysmod.ToArray();
			}

			return null;
		}

		/// <summary>
		/// Fills parameter subclass with required data.
		/// </summary>
		/// <param name="hash">Input parameter, which is used to generate a paramter subclass</param>
		/// <returns>TRUE- filling is successful , FALSE- filling is not successful</returns>
		internal override bool Fill(Hashtable hash)
		{
			// Fills every field this class owns first, then calls base.Fill, and only then builds
			// the lookup lists, because those lists read m_Modules, m_PhysicalSubmodules and
			// m_ModulePlugDataDictionary.
			bool returnValue = true;
			string keyname = string.Empty;

			// Fill liste
			Help.FillArrayListVariable(hash, "VirtualSubmodules", ref this.m_VirtualSubmodules);

			// Fill physical slots
			Help.FillUintListVariable(hash, "PhysicalSlots", ref this.m_PhysicalSlots);

			// Fill physical subslots
			Help.FillUintListVariable(hash, "PhysicalSubslots", ref this.m_PhysicalSubslots);

			// Fill liste
			Help.FillArrayListVariable(hash, "Modules", ref this.m_Modules);

			// Fill sorted list
			Help.FillSortedListVariable(hash, "ModulePlugData", ref this.m_ModulePlugDataDictionary);

			// Fill string variable
			Help.FillStringVariable(hash, "ImplementationType", ref this.m_ImplementationType);

			// Fill uint variable
			Help.FillUintVariable(hash, "MinDeviceInterval", ref this.m_MinDeviceInterval);

			// Fill object
			keyname = "IOConfigData";

			// A key whose value has a different type is ignored, so the field keeps its earlier
			// value, which starts as null.
			if (hash.ContainsKey(keyname) && (hash[keyname] is IOConfigData))
			{
				this.m_IOConfigData = hash[keyname] as IOConfigData;
			}

			// Fill object for application relations
			keyname = "ApplicationRelations";

			if (hash.ContainsKey(keyname) && (hash[keyname] is ApplicationRelations))
			{
				this.m_ApplicationRelations = hash[keyname] as ApplicationRelations;
			}

			// Fill object
			Help.FillStringVariable(hash, "DNSCompatibleName", ref this.m_DnsCompatibleName);

			// Fill object
			Help.FillUintVariable(hash, "ObjectUUIDLocalIndex", ref this.m_ObjectUUIDLocalIndex);

			// Fill bool variable
			Help.FillBoolVariable(hash, "IsExtendedAddressAssignmentSupported", ref this.m_ExtendedAddressAssignmentSupported);

			// Fill object
			keyname = "PlugData";

			if (hash.ContainsKey(keyname) && (hash[keyname] is ModulePlugData))
			{
				this.m_PlugData = hash[keyname] as ModulePlugData;
			}

			// Fill liste
			Help.FillArrayListVariable(hash, "SystemDefinedSubmodules", ref this.m_SystemDefinedSubmodulesArrayList);

			// Fill liste
			Help.FillArrayListVariable(hash, "Slots", ref this.m_Slots);

			// Fill liste
			Help.FillArrayListVariable(hash, "Subslots", ref this.m_Subslots);

			// Fill object
			Help.FillStringVariable(hash, "RequiredSchemaVersion", ref this.m_RequiredSchemaVersion);

			// Fill bool variable
			Help.FillBoolVariable(hash, "IsMultipleWriteSupported", ref this.m_MultipleWriteSupported);

			// Fill bool variable
			Help.FillBoolVariable(hash, "IsIOXSRequired", ref this.m_IOXSRequired);

			// Fill string variable
			Help.FillStringVariable(hash, "DeviceSpecificToolName", ref this.m_DeviceSpecificToolName);

			// Fill string variable
			Help.FillStringVariable(hash, "DeviceSpecificToolDescription", ref this.m_DeviceSpecificToolDescription);

			//fill object
			Help.FillArrayListVariable(hash, "AddressAssignment", ref this.m_AddressAssignment);

			// Fill bool variable
			Help.FillBoolVariable(hash, "ParameterizationSpeedupSupported", ref this.m_ParameterizationSpeedupSupported);

			// Fill uint variable
			Help.FillUintVariable(hash, "MaxSupportedRecordSize", ref this.m_MaxSupportedRecordSize);

			// Fill uint variable
			Help.FillUintVariable(hash, "PowerOnToCommReady", ref this.m_PowerOnToCommReady);

			// Fill uint variable
			Help.FillUintVariable(hash, "RemoteApplicationTimeout", ref this.m_RemoteApplicationTimeout);

			// Fill bool variable
			Help.FillBoolVariable(hash, "NameOfStationNotTransferable", ref this.m_NameOfStationNotTransferable);

			// Fill liste
			Help.FillArrayListVariable(hash, "Submodules", ref this.m_PhysicalSubmodules);

			// Fill sorted list
			Help.FillSortedListVariable(hash, "SubmodulePlugData", ref this.m_SubmodulePlugDataDictionary);

			// Fill bool variable
			Help.FillBoolVariable(hash, "SharedDeviceSupported", ref this.m_SharedDeviceSupported);

			// Fill bool variable
			Help.FillBoolVariable(hash, "SharedInputSupported", ref this.m_SharedInputSupported);

			// Fill bool variable
			Help.FillBoolVariable(hash, "DeviceAccessSupported", ref this.m_DeviceAccessSupported);

			// Fill uint
			Help.FillUintVariable(hash, "NumberOfDeviceAccessAR", ref this.m_NumberOfDeviceAccessAr);

			// Fill weberver
			Help.FillStringVariable(hash, "WebServer", ref this.m_WebServer);

			//Fill PNIO version
			Help.FillStringVariable(hash, "PnIoVersion", ref this.m_PnIoVersion);

			//Fill LLDP_NoD supported
			Help.FillBoolVariable(hash, "LLDP_NoD_Supported", ref this.m_IsLldpnoDSupported);

			// Fill Redundancy
			keyname = "SystemRedundancy";
			if (hash.ContainsKey(keyname) && (hash[keyname] is SystemRedundancy))
			{
				this.m_SystemRedundancy = hash[keyname] as SystemRedundancy;
			}

			//Fill CirSuppoerted
			Help.FillBoolVariable(hash, "IsCirSupported", ref this.m_CirSupported);

			//Fill AuthoConfigurationsupported
			Help.FillBoolVariable(hash, "IsAutoConfigurationSupported", ref this.m_AutoConfigurationSupported);

			//Fill @IsCheckDeviceIDAllowed
			Help.FillBoolVariable(hash, "@IsCheckDeviceIDAllowed", ref this.m_CheckDeviceIDAllowed);

			//Fill IsProfIenergySupported
			Help.FillBoolVariable(hash, "PROFIenergySupported", ref this.m_IsProfIenergySupported);

			// Keys differ in form from field names, some with an "Is" prefix or "@" sign, so each
			// must match the key the table builder uses exactly.
			Help.FillBoolVariable(hash, "AdaptsRealIdentification", ref this.m_IsAdaptsRealIdentification);

			Help.FillBoolVariable(hash, "AssetManagement", ref this.m_IsAssetManagement);

			Help.FillBoolVariable(hash, "IsPrmBeginPrmEndSequenceSupported", ref this.m_PrmBeginPrmEndSequenceSupported);

			Help.FillUintVariable(hash, "NumberOfSubmodules", ref this.m_NumberOfSubmodules);

			// The result of base.Fill is returned, but the lists below are still built when it
			// reports failure.
			returnValue = base.Fill(hash);

			// Create a own submodule list
			CreateSubmoduleList();

			// Create additional modules lists
			this.CreateModulesLists();

			return returnValue;
		}

		/// <summary>
		/// Creates additional modules lists in order to improve the performance.
		/// </summary>
		private void CreateModulesLists()
		{
			if (this.m_Modules != null)
			{
				// Every element must be a Module or the cast throws; a duplicate GsdID makes
				// SortedList.Add throw ArgumentException.
				foreach (Module modul in this.m_Modules)
				{
					if (this.m_ModuleQuickFinder == null)
					{
						this.m_ModuleQuickFinder = new SortedList();
					}

					// Keys are the raw GsdID, while the plug data dictionary uses collapsed
					// whitespace, so the two key forms can differ.
					this.m_ModuleQuickFinder.Add(modul.GsdID, modul);
				}

				if (this.m_ModuleQuickFinder != null)
				{
					this.m_ModuleQuickFinder.TrimToSize();

					// Translate hashmap
					this.m_Modules = new ArrayList(this.m_ModuleQuickFinder.Values);
				}

				// Default and auto modules list
				foreach (Module modul in this.m_Modules)
				{
					// Each module must have an entry in m_ModulePlugDataDictionary, and that
					// dictionary must exist; otherwise the cast result is null and reading
					// FixedInSlots throws NullReferenceException.
					string key = Help.CollapseWhitespace(modul.GsdID);
					// A module fixed in at least one slot counts as a default module.
					if (((ModulePlugData)this.m_ModulePlugDataDictionary[key]).FixedInSlots != null)
					{
						if (((ModulePlugData)this.m_ModulePlugDataDictionary[key]).FixedInSlots.Length > 0)
						{
							if (this.m_DefaultModules == null)
							{
								this.m_DefaultModules = new ArrayList();
							}

							this.m_DefaultModules.Add(modul);
						}
					}

					if (((ModulePlugData)this.m_ModulePlugDataDictionary[key]).UsedInSlots != null)
					{
						if (((ModulePlugData)this.m_ModulePlugDataDictionary[key]).UsedInSlots.Length > 0)
						{
							if (this.m_DefaultModules == null)
							{
								this.m_DefaultModules = new ArrayList();
							}

							// A module with both fixed and used slots is already in the list from
							// the step above, so Contains stops it being added twice.
							if (!this.m_DefaultModules.Contains(modul))
							{
								this.m_DefaultModules.Add(modul);
							}
						}
					}
				}

				// m_DefaultModules stays null when no module has fixed or used slots.
				if (this.m_DefaultModules != null)
				{
					this.m_DefaultModules.TrimToSize();
				}
			}
		}

		/// <summary>
		/// Creates an additional submodule list in order to improve the performance.
		/// </summary>
		private void CreateSubmoduleList()
		{
			if (this.m_PhysicalSubmodules != null)
			{
				foreach (ModuleObject submodule in this.m_PhysicalSubmodules)
				{
					if (this.m_SubmoduleQuickFinder == null)
					{
						this.m_SubmoduleQuickFinder = new SortedList();
					}

					// Duplicate submodule GsdIDs throw here, as they do for modules.
					this.m_SubmoduleQuickFinder.Add(submodule.GsdID, submodule);
				}

				if (this.m_SubmoduleQuickFinder != null)
				{
					this.m_SubmoduleQuickFinder.TrimToSize();

					// Translate hashmap
					this.m_PhysicalSubmodules = new ArrayList(this.m_SubmoduleQuickFinder.Values);
				}
			}
		}

		/// <summary>
		/// Writes content of instance of this class with help of a xml text writer.
		/// </summary>
		/// <param name="writer">Reference to xml text writer</param>
		/// <returns>TRUE- writing is successful, FALSE- writing is not successful.</returns>
		internal override bool Serialize(SerializeOptions option, ref XmlTextWriter writer)
		{
			// Each object is wrapped in a "gsdobj" element whose type attribute names the class,
			// and readers of the XML depend on it.
			writer.WriteStartElement("gsdobj");
			writer.WriteAttributeString("type", "DeviceAccessPoint");
			SerializeMembers(option, ref writer);
			writer.WriteEndElement();

			return true;
		}

		/// <summary>
		/// Writes content of the members of this class with help of a xml text writer.
		/// </summary>
		/// <param name="writer">Reference to xml text writer</param>
		/// <returns>TRUE- writing is successful, FALSE- writing is not successful.</returns>
		internal override bool SerializeMembers(SerializeOptions option, ref XmlTextWriter writer)
		{
			// Base members are written first, so this class's elements follow them in the output.
			base.SerializeMembers(option, ref writer);

			// List of objects
			Export.WriteComplexObjectListProperty(option, ref writer, "VirtualSubmodules", this.m_VirtualSubmodules);

			Export.WriteStringProperty(ref writer, "ImplementationType", this.m_ImplementationType);

			Export.WriteUint32Property(ref writer, "MinDeviceInterval", this.m_MinDeviceInterval);

			Export.WriteSimpleObjectProperty(option, ref writer, "IOConfigData", this.m_IOConfigData);

			// List of numbers
			Export.WriteArrayUint32Property(ref writer, "PhysicalSlots", new ArrayList(this.m_PhysicalSlots), true);

			// Hashmap
			Export.WriteDictionaryListProperty(option, ref writer, "ModulePlugData", this.m_ModulePlugDataDictionary);

			// List of objects
			Export.WriteComplexObjectListProperty(option, ref writer, "Modules", this.m_Modules);

			Export.WriteStringProperty(ref writer, "DNSCompatibleName", this.m_DnsCompatibleName);
			Export.WriteUint32Property(ref writer, "ObjectUUIDLocalIndex", this.m_ObjectUUIDLocalIndex);

			Export.WriteBooleanProperty(ref writer, "IsExtendedAddressAssignmentSupported", this.m_ExtendedAddressAssignmentSupported);

			Export.WriteSimpleObjectProperty(option, ref writer, "ApplicationRelations", this.m_ApplicationRelations);
			Export.WriteSimpleObjectProperty(option, ref writer, "PlugData", this.m_PlugData);

			Export.WriteSimpleObjectListProperty(option, ref writer, "SystemDefinedSubmodules", this.m_SystemDefinedSubmodulesArrayList);

			// List of strings
			Export.WriteSimpleObjectListProperty(option, ref writer, "Slots", this.m_Slots);

			// List of strings
			Export.WriteSimpleObjectListProperty(option, ref writer, "Subslots", this.m_Subslots);

			Export.WriteStringProperty(ref writer, "RequiredSchemaVersion", this.m_RequiredSchemaVersion);

			Export.WriteBooleanProperty(ref writer, "IsMultipleWriteSupported", this.m_MultipleWriteSupported);
			Export.WriteBooleanProperty(ref writer, "IsIOXSRequired", this.m_IOXSRequired);

			Export.WriteStringProperty(ref writer, "DeviceSpecificToolName", this.m_DeviceSpecificToolName);
			Export.WriteStringProperty(ref writer, "DeviceSpecificToolDescription", this.m_DeviceSpecificToolDescription);

			Export.WriteArrayStringProperty(ref writer, "AddressAssignment", this.m_AddressAssignment, true);

			Export.WriteBooleanProperty(ref writer, "ParameterizationSpeedupSupported", this.m_ParameterizationSpeedupSupported);
			Export.WriteBooleanProperty(ref writer, "NameOfStationNotTransferable", this.m_NameOfStationNotTransferable);
			Export.WriteUint32Property(ref writer, "MaxSupportedRecordSize", this.m_MaxSupportedRecordSize);
			Export.WriteUint32Property(ref writer, "PowerOnToCommReady", this.m_PowerOnToCommReady);

			Export.WriteBooleanProperty(ref writer, "SharedDeviceSupported", this.m_SharedDeviceSupported);
			Export.WriteBooleanProperty(ref writer, "SharedInputSupported", this.m_SharedInputSupported);
			Export.WriteBooleanProperty(ref writer, "DeviceAccessSupported", this.m_DeviceAccessSupported);
			// Only part of the filled fields are written, so a round trip through this XML leaves
			// the rest at their constructor defaults.
			Export.WriteUint32Property(ref writer, "NumberOfDeviceAccessAR", this.m_NumberOfDeviceAccessAr);

			return true;
		}
	}
}
