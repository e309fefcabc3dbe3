/*
 * Turns a GSD document declared as V2.1 into interpreter objects and structure elements by
 * extending the V2.0 builder. Each Create method selects XML nodes and hands each one to
 * CreateGsdObject. That method picks a Prepare method by object name, which fills a Hashtable of
 * keyed values, then constructs the matching object and calls Fill with the table. Most overrides
 * pre-add their keys as null, call the base preparation, and then overwrite entries from V2.1
 * attributes and child elements. Objects built earlier are kept in CStore and SStore by ID, and
 * later preparations look them up there, so submodules must be stored before any module or access
 * point that references them.
 */
using System;
using System.Collections;
using System.Xml.XPath;
using System.Xml;
using System.Collections.Generic;
using System.Globalization;

using PnConfigLib.Gsd.Interpreter.Structure;
using PnConfigLib.Gsd.Interpreter.Common;

namespace PnConfigLib.Gsd.Interpreter
{
	/// <summary>
	/// Inherits every V2.0 preparation step and replaces only those whose data changed or grew for
	/// V2.1; any method not overridden here runs as defined in the base.
	/// </summary>
	internal class BuilderV0201: BuilderV0200
	{
		public BuilderV0201() : base()
		{
			// Declares V2.1 as the supported version; this runs after the base constructor has
			// finished.
			SetSupportedGsdmlVersion("V2.1");
		}



		#region CommonModel

		protected override void CreateCommonModel()
		{
			try
			{
				// Fills CStore.VirtualSubmodules from every SubmoduleItem before the base model is
				// built, because PrepareDeviceAccessPoint and PrepareModule look submodules up in
				// that store by ID and throw PreparationException when an ID is missing.
				CreatePhysicalSubmodules();

				//must call after, because the virtual modules uses the structure elements
				base.CreateCommonModel();

			}
			catch(CreationException ex)
			{
				// Wraps the failure so callers see which model could not be built, with the
				// original exception kept as the inner exception; other exception types are not
				// caught here and pass straight through.
				throw new CreationException("Couldn't create 'Common' model!", ex);
			}
		}

		#endregion

		#region Expressions

		/// <summary>
		/// Compiles the XPath expressions V2.1 needs on top of those from the base and returns
		/// false when the base fails or an expression cannot be compiled; CreatePhysicalSubmodules,
		/// CreateSubmoduleStructureElements and PrepareDevice select with the entries added here.
		/// </summary>
		protected override bool InitExpressions()
		{
			bool ret;

			try
			{
				ret = base.InitExpressions();

				if(!ret)
					return false;

				// The guard tests for SYSTEM_DEFINED_CHANNEL_DIAG_ITEM but adds
				// PROFILE_CHANNEL_DIAG_ITEM and SUBMODULE_ITEM, so when that key already exists
				// neither of the two is added in this method.
				if(!Expressions.ContainsKey(ExpressionNames.SYSTEM_DEFINED_CHANNEL_DIAG_ITEM))
				{
					XPathNavigator nav = base.Gsd.CreateNavigator();
					// The prefixes registered here are the ones used in the compiled paths below;
					// SetContext binds each expression to this manager so the prefixes still
					// resolve when the expression is evaluated later against another navigator.
					XmlNamespaceManager nsm = new XmlNamespaceManager(nav.NameTable);
					nsm.AddNamespace("gsddef",	"http://www.profibus.com/GSDML/2003/11/DeviceProfile");
					nsm.AddNamespace("gsdbase",	"http://www.profibus.com/GSDML/2003/11/Primitives");
					nsm.AddNamespace("gsdprim", "http://www.profibus.com/Common/2003/11/Primitives");
					nsm.AddNamespace("gsdxsd",	"http://www.w3.org/2001/XMLSchema");
					nsm.AddNamespace("gsdxsi",	"http://www.w3.org/2001/XMLSchema-instance");

					XPathExpression xpe;

					// Matches every ProfileChannelDiagItem under any ChannelDiagList anywhere in
					// the document; PrepareDevice selects with this expression.
					xpe = nav.Compile("//gsddef:ChannelDiagList/gsddef:ProfileChannelDiagItem");
					xpe.SetContext(nsm);
					Expressions.Add(ExpressionNames.PROFILE_CHANNEL_DIAG_ITEM, xpe);

					// Matches every SubmoduleItem under any SubmoduleList; both
					// CreatePhysicalSubmodules and CreateSubmoduleStructureElements use it, so
					// both walk the same nodes in document order.
					xpe = nav.Compile("//gsddef:SubmoduleList/gsddef:SubmoduleItem");
					xpe.SetContext( nsm );
					Expressions.Add( ExpressionNames.SUBMODULE_ITEM, xpe );
				}
				

			}
			catch(System.Xml.XPath.XPathException)
			{
				// A compile error becomes a false result rather than an exception; any expressions
				// added before the failure stay in the table.
				ret = false;
			}

			return ret;
		}

		#endregion

		#region create objects

		/// <summary>
		/// Factory method to create a new GSD-Interpreter object.
		/// </summary>
		/// <param name="name">Name of the GSD object</param>
		/// <param name="nav">Navigator containing the information</param>
		/// <returns></returns>
		protected override object CreateGsdObject(string name, XPathNavigator nav)
		{
			// Each call builds a fresh table, so keys added for one object never reach another;
			// the Prepare methods use Hashtable.Add, which throws when the same key is added twice
			// to one table.
			Hashtable hash = new Hashtable();
			GsdObject go = null;

			try
			{
				// Only the names listed here are handled in this class; any other name goes to the
				// base factory, which can still reach overrides in this class through virtual
				// calls.
				switch(name)
				{
					case ObjectNames.SUBMODULE_STRUCTURE_ELEMENT:
						PrepareSubmoduleStructureElement(nav, ref hash);
						go = new SubmoduleStructureElement();
						break;

					case ObjectNames.SUBMODULE:
						PrepareVirtualSubmodule(nav, ref hash);
						go = new VirtualSubmodule();
						break;

					case ObjectNames.ADD_VALUE_DATA_ITEM:
						PrepareAddValueDataItem(nav, ref hash);
						go = new AddValueDataItem();
						break;

					case ObjectNames.PROFILE_CHANNEL_DIAGNOSTIC:
							PrepareProfileChannelDiagnostic(nav, ref hash);
							go = new ProfileChannelDiagnostic();
						break;

					// Profile extended items are prepared with their own key set, but their table
					// is filled into a ProfileChannelDiagnostic instance, the same type used for
					// profile items.
					case ObjectNames.PROFILE_EXTENDED_CHANNEL_DIAGNOSTIC:
							PrepareProfileExtendedChannelDiagnostic(nav, ref hash);
							go = new ProfileChannelDiagnostic();
						break;

					case ObjectNames.SLOT:
						PrepareSlot(nav, ref hash);
						go = new Slot();
						break;

					default:
						// No object has been created when this branch runs, so an unlisted name
						// returns the base result directly and skips the Fill below.
						if(go == null)
							return base.CreateGsdObject(name, nav);
						break;
				}

				// Fill receives the prepared table; a false result becomes a PreparationException
				// that is caught just below, so the caller sees only null.
				bool filled = go.Fill(hash);
				if(!filled)
					throw new PreparationException(name + " couldn't be filled with data!");
			}
			catch(PreparationException)
			{
				// PreparationException from Fill or from any Prepare method ends in a null return,
				// and callers test for null and throw their own CreationException; other
				// exceptions, such as FormatException from XmlConvert, are not caught here.
				go = null;
			}

			return go;
		}

		/// <summary>
		/// Factory method to prepare the data hash for a new GSD-Interpreter object.
		/// </summary>
		/// <param name="nav">Xml node for which the GSD-Interpreter object should be created.</param>
		/// <param name="hash">Hash where the prepared data should be stored.</param>
		protected override void PrepareDeviceAccessPoint(XPathNavigator nav, ref Hashtable hash)
		{
			// These keys are added before the base call so they exist even when no matching
			// attribute is present; the base adds its own keys, and the regions below overwrite
			// these with V2.1 values.
			hash.Add(DeviceAccessPoint.STRING_ADDRESS_ASSIGNMENT_ITEM, null);
			hash.Add(DeviceAccessPoint.STRING_SLOTS_ITEM, null);
			hash.Add(DeviceAccessPoint.STRING_PHYSICAL_SUBSLOTS_ITEM, null);
			hash.Add(DeviceAccessPoint.STRING_REMOTE_APPLICATION_TIMEOUT_ITEM, null);
			hash.Add(DeviceAccessPoint.STRING_SUBMODULE_PLUG_DATA_ITEM, null);

			base.PrepareDeviceAccessPoint(nav, ref hash);

			XPathNodeIterator nodes;
			object go;

			#region SlotItems -> Slots

			// With matchSelf false, SelectDescendants finds SlotItem elements at any depth below
			// the access point, not only direct children.
			nodes = nav.SelectDescendants("SlotItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile", false);
			// The list stays null when there is no SlotItem, so the Slots entry is then null
			// rather than an empty list; the capacity is taken from nodes.Count on first use.
			ArrayList al = null;
			while(nodes.MoveNext())
			{
				if(al == null)
					al = new ArrayList(nodes.Count);

				// The factory dispatches to PrepareSlot; null means preparation or Fill failed,
				// and the whole access point preparation is aborted.
				go = this.CreateGsdObject("Slot", nodes.Current);
				if(go == null)
					throw new PreparationException("Couldn't create Slot!");

				al.Add(go);
			}

			hash[DeviceAccessPoint.STRING_SLOTS_ITEM] = al;

			#endregion

			#region PhysicalSubslots

			// GetAttribute returns an empty string, not null, for a missing attribute, which is
			// why each region compares with string.Empty; a missing PhysicalSubslots leaves the
			// pre-added null.
			string attributeValue = nav.GetAttribute("PhysicalSubslots", string.Empty);
			if(attributeValue != string.Empty)
			{
				hash[DeviceAccessPoint.STRING_PHYSICAL_SUBSLOTS_ITEM] = ValueListHelper.SeparateUnsignedValueList(attributeValue);
			}

			#endregion

			#region SubmoduleItemRef -> Submodules

			nodes = nav.SelectDescendants("SubmoduleItemRef", "http://www.profibus.com/GSDML/2003/11/DeviceProfile", false);

			// Unlike the slot list, both collections are always created, so Submodules and
			// SubmodulePlugData are empty rather than null when there is no SubmoduleItemRef.
			al = new ArrayList(nodes.Count);
			// The SortedList keys plug data by collapsed submodule ID; SortedList.Add throws
			// ArgumentException if the same target appears twice under one access point.
			SortedList hashDataOfSubmodules = new SortedList(nodes.Count);
			if(nodes.Count > 0)
			{
				while(nodes.MoveNext())
				{
					// Whitespace is collapsed so the key has the same form
					// CreatePhysicalSubmodules used when it stored the submodule.
					string id = Help.CollapseWhitespace(nodes.Current.GetAttribute("SubmoduleItemTarget", string.Empty));
					// A reference must resolve to a virtual submodule or a pluggable port
					// submodule already held in CStore; an ID found in neither aborts with
					// PreparationException.
					if(!CStore.VirtualSubmodules.ContainsKey(id) && !CStore.PluggablePortsubmodules.ContainsKey(id))
						throw new PreparationException("Couldn't get submodule from store with ID '" + id + "'!");

					// When an ID exists in both stores, the virtual submodule is the one used.
					if( CStore.VirtualSubmodules.ContainsKey( id ) ) {
						al.Add( CStore.VirtualSubmodules[ id ] );
					} else {
						al.Add( CStore.PluggablePortsubmodules[ id ] );
					}

					// The SubmoduleItemRef node itself is handed to the factory as
					// SubmodulePlugData, so the subslot attributes are read from the reference.
					go = CreateGsdObject("SubmodulePlugData", nodes.Current);
					if(go == null)
						throw new CreationException("Object 'SubmodulePlugData' couldn't be created!");

					hashDataOfSubmodules.Add(id, go);
				}
			}

			hash[DeviceAccessPoint.STRING_SUBMODULES_ITEM] = al;
			hash[DeviceAccessPoint.STRING_SUBMODULE_PLUG_DATA_ITEM] = hashDataOfSubmodules;

			#endregion

			#region AddressAssignment

			attributeValue = nav.GetAttribute("AddressAssignment", string.Empty);
			if(attributeValue != string.Empty)
			{
				// SeparateTokenList splits the attribute into its tokens, and these replace any
				// default; no DCP entry is added when the attribute is present.
				hash[DeviceAccessPoint.STRING_ADDRESS_ASSIGNMENT_ITEM] = Help.SeparateTokenList(attributeValue);
			}
				// any device uses DCP as default
			else if(!hash.ContainsKey("IsExtendedAddressAssignmentSupported"))
			{
				// The DCP-only default is used only when the table has no
				// IsExtendedAddressAssignmentSupported key; if that key exists, even with a null
				// value, the entry stays null.
				ArrayList dcpAddressAssignment = new ArrayList();
				dcpAddressAssignment.Add(GSDI.AddressAssignment.GSDAddressassignmentDcp);
				hash[DeviceAccessPoint.STRING_ADDRESS_ASSIGNMENT_ITEM] = dcpAddressAssignment;
			}

			#endregion

			#region RemoteApplicationTimeout

			attributeValue = nav.GetAttribute("RemoteApplicationTimeout", string.Empty);
			if(attributeValue != string.Empty)
			{
				// XmlConvert.ToUInt32 throws FormatException or OverflowException for text that is
				// not an unsigned 32-bit number, and that exception leaves this method uncaught.
				hash[DeviceAccessPoint.STRING_REMOTE_APPLICATION_TIMEOUT_ITEM] = XmlConvert.ToUInt32(attributeValue);
			}
			else
			{
				// Without the attribute the timeout is 300, stored as uint so Fill receives the
				// same type as in the parsed case.
				hash[DeviceAccessPoint.STRING_REMOTE_APPLICATION_TIMEOUT_ITEM] = (uint)300;
			}
			#endregion
		}

		/// <summary>
		/// Factory method to prepare the data hash for a new GSD-Interpreter object.
		/// </summary>
		/// <param name="nav">Xml node for which the GSD-Interpreter object should be created.</param>
		/// <param name="hash">Hash where the prepared data should be stored.</param>
		protected override void PrepareDevice(XPathNavigator nav, ref Hashtable hash)
		{
			// Pre-added so Fill finds the key even when the document has no
			// ProfileChannelDiagItem; it stays null in that case.
			hash.Add(Device.STRING_PROFILE_CHANNEL_DIAGNOSTICS_ITEM, null);

			base.PrepareDevice(nav, ref hash);

			#region ProfileChannelDiagItem -> ChannelDiagItems
			ArrayList al = null;
			XPathNodeIterator nodes;
			object go;

			// The compiled expression starts with //, so it searches the whole document from its
			// root rather than only below this device node; it needs InitExpressions to have added
			// PROFILE_CHANNEL_DIAG_ITEM.
			nodes = nav.Select((XPathExpression)Expressions[ExpressionNames.PROFILE_CHANNEL_DIAG_ITEM]);
			while(nodes.MoveNext())
			{
				if(al == null)
					al = new ArrayList(nodes.Count);

				// Each item is routed through the factory to PrepareProfileChannelDiagnostic,
				// which in turn builds its extended sub-items.
				go = CreateGsdObject(ObjectNames.PROFILE_CHANNEL_DIAGNOSTIC, nodes.Current);
				if(go == null)
					throw new CreationException("Object 'ProfileChannelDiagnostic' couldn't be created!");

				al.Add(go);
			}

			hash[Device.STRING_PROFILE_CHANNEL_DIAGNOSTICS_ITEM] = al;
			#endregion
		}

		/// <summary>
		/// Adds used Submodules to the data hash for a new GSD-Interpreter object.
		/// DAP's only need PhysicalSubmodules. In ver0102 PhysicalSubmodules were
		/// set with "NonPlugableItems". In 0201 NonPluggableItems are used to list
		/// VirtualSubmodules only.
		/// </summary>
		/// <param name="nav">Xml node for which the GSD-Interpreter object should be created.</param>
		/// <param name="hash">Hash where the prepared data should be stored.</param>
		protected override void AddSubmodules2DAP(XPathNavigator nav, ref Hashtable hash)
		{
			// Counts VirtualSubmoduleItem elements anywhere below the access point; when there are
			// none, the base step is skipped and the table is left unchanged.
			XPathNodeIterator nodes = nav.SelectDescendants( "VirtualSubmoduleItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile", false );
			if( nodes.Count == 0 ) {
				return;
			}

			base.AddSubmodules2DAP(nav, ref hash);
		}

		/// <summary>
		/// Resolves each ModuleItemRef under the access point to a module already held in
		/// CStore.Modules and pairs it with plug data built from the reference node; both
		/// collections are created even when empty.
		/// </summary>
		protected override void PrepareDAPModulePlugData(XPathNavigator nav, ref Hashtable hash)
		{
			XPathNodeIterator nodes = nav.SelectDescendants("ModuleItemRef", "http://www.profibus.com/GSDML/2003/11/DeviceProfile", false);

			ArrayList al = new ArrayList(nodes.Count);
			SortedList hashDataOfModules = new SortedList(nodes.Count);
			if(nodes.Count > 0)
			{
				while(nodes.MoveNext())
				{
					// The collapsed target must exist in CStore.Modules, which CreateModules
					// fills; otherwise preparation aborts with PreparationException.
					string id = Help.CollapseWhitespace(nodes.Current.GetAttribute("ModuleItemTarget", string.Empty));
					if( !CStore.Modules.ContainsKey( id ) )
						throw new PreparationException("Couldn't get Module from store with ID '" + id + "'!");

					al.Add(CStore.Modules[id]);

					object go = CreateGsdObject("ModulePlugData", nodes.Current);
					if(go == null)
						throw new CreationException("Object 'ModulePlugData' couldn't be created!");

					// A second reference with the same collapsed target ID makes SortedList.Add
					// throw.
					hashDataOfModules.Add(id, go);
				}
			}

			hash[DeviceAccessPoint.STRING_MODULES_ITEM] = al;
			hash[DeviceAccessPoint.STRING_MODULE_PLUG_DATA_ITEM] = hashDataOfModules;
		}

		/// <summary>
		/// Factory method to prepare the data hash for a new GSD-Interpreter object.
		/// </summary>
		/// <param name="nav">Xml node for which the GSD-Interpreter object should be created.</param>
		/// <param name="hash">Hash where the prepared data should be stored.</param>
		protected override void PrepareSubmodulePlugData(XPathNavigator nav, ref Hashtable hash)
		{
			// Adds three keys for parsed slot lists and three for the raw attribute strings; this
			// method sets only the string variants, so the parsed ones stay null in the plug data
			// it builds.
			hash.Add(SubmodulePlugData.STRING_FIXED_IN_SLOTS, null);
			hash.Add( SubmodulePlugData.STRING_USED_IN_SLOTS, null );
			hash.Add( SubmodulePlugData.STRING_ALLOWED_IN_SLOTS, null );
			//new in 0201
			hash.Add(SubmodulePlugData.STRING_FIXED_IN_SLOTS_STRING, null);
			hash.Add( SubmodulePlugData.STRING_USED_IN_SLOTS_STRING, null );
			hash.Add( SubmodulePlugData.STRING_ALLOWED_IN_SLOTS_STRING, null );

			// set switch for common model
			hash.Add(RefData.STRING_SUBMODULE_PLUG_DATA_MODEL_ITEM, null);

			string attributeValue;

			#region FixedInSubslots
			// The attribute text is stored unchanged; turning FixedInSubslots, UsedInSubslots and
			// AllowedInSubslots into subslot numbers is left to the object that reads these string
			// entries.
			attributeValue = nav.GetAttribute("FixedInSubslots", string.Empty);
			if(attributeValue != string.Empty)
				hash[SubmodulePlugData.STRING_FIXED_IN_SLOTS_STRING] = attributeValue;
			#endregion

			#region UsedInSubslot
			attributeValue = nav.GetAttribute("UsedInSubslots", string.Empty);
			if(attributeValue != string.Empty)
				hash[SubmodulePlugData.STRING_USED_IN_SLOTS_STRING] = attributeValue;
			#endregion

			#region AllowedInSubslot
			attributeValue = nav.GetAttribute("AllowedInSubslots", string.Empty);
			if(attributeValue != string.Empty)
				hash[SubmodulePlugData.STRING_ALLOWED_IN_SLOTS_STRING] = attributeValue;
			#endregion

			// set switch for common model
			hash[RefData.STRING_SUBMODULE_PLUG_DATA_MODEL_ITEM] = true;
		}
		/// <summary>
		/// CreateGSDObject needs a Module Instance as reference data.
		/// 
		/// Module Plug Data has the same child nodes as Module, 
		/// but doesn't share the same ID-Namespace as Module.
		/// Therefore, Module Plug Data allows multiple uses of
		/// IDs where as each ID may only be applied once in GSDML.
		/// GSDInterpreter Objects will be built based on the Module Object.
		/// 
		/// </summary>
		/// <param name="nav">Xml node for which the GSD-Interpreter object should be created.</param>
		/// <param name="hash">Hash where the prepared data should be stored.</param>
		protected override void PrepareModule(XPathNavigator nav, ref Hashtable hash)
		{
			// Only these two keys are pre-added; the submodules key is set later without a prior
			// Add, which works because assignment through the indexer inserts or replaces.
			hash.Add(Module.STRING_PHYSICAL_SUBSLOTS_ITEM, null);
			hash.Add(Module.STRING_SUBMODULE_PLUG_DATA_ITEM, null);

			base.PrepareModule(nav, ref hash);

			string attributeValue;
			#region PhysicalSubslots
			attributeValue = nav.GetAttribute("PhysicalSubslots", string.Empty);
			if(attributeValue != string.Empty)
				hash[Module.STRING_PHYSICAL_SUBSLOTS_ITEM] = ValueListHelper.SeparateUnsignedValueList(attributeValue);
			#endregion

			XPathNodeIterator nodes;
			object go;

			#region SubmoduleItemRef-SubmodulePlugData -> Submodules

			// Same resolution as for access points: each SubmoduleItemRef must name a virtual or
			// pluggable port submodule in CStore, a virtual one is used when both exist, and plug
			// data comes from the reference node.
			nodes = nav.SelectDescendants("SubmoduleItemRef", "http://www.profibus.com/GSDML/2003/11/DeviceProfile", false);

			ArrayList al = new ArrayList(nodes.Count);
			SortedList plugDatas = new SortedList(nodes.Count);
			if(nodes.Count > 0)
			{
				while(nodes.MoveNext())
				{
					string id = Help.CollapseWhitespace(nodes.Current.GetAttribute("SubmoduleItemTarget", string.Empty));
					if(!CStore.VirtualSubmodules.ContainsKey(id) && !CStore.PluggablePortsubmodules.ContainsKey(id))
						throw new PreparationException("Couldn't get submodule from store with ID '" + id + "'!");

					if( CStore.VirtualSubmodules.ContainsKey( id ) ) {
						al.Add( CStore.VirtualSubmodules[ id ] );
					} else {
						al.Add( CStore.PluggablePortsubmodules[ id ] );
					}

					go = CreateGsdObject( ObjectNames.SUBMODULE_PLUG_DATA, nodes.Current );
					if(go == null)
						throw new CreationException("Object 'SubmodulePlugData' couldn't be created!");

					// plugDatas is keyed by collapsed submodule ID, so a module can reference a
					// given submodule only once before SortedList.Add throws.
					plugDatas.Add(id, go);
				}
			}

			hash[Module.STRING_SUBMODULES_ITEM] = al;
			hash[Module.STRING_SUBMODULE_PLUG_DATA_ITEM] = plugDatas;
			#endregion
		}

		/// <summary>
		/// Factory method to prepare the data hash for a new GSD-Interpreter object.
		/// </summary>
		/// <param name="nav">Xml node for which the GSD-Interpreter object should be created.</param>
		/// <param name="hash">Hash where the prepared data should be stored.</param>
		protected override void PrepareVirtualSubmodule(XPathNavigator nav, ref Hashtable hash)
		{
			hash.Add(VirtualSubmodule.STRING_WRITEABLE_I_AND_M_RECORDS_ITEM, null);

			base.PrepareVirtualSubmodule(nav, ref hash);

			string attributeValue = nav.GetAttribute("Writeable_IM_Records", string.Empty);
			if(attributeValue != string.Empty)
			{
				// Writeable_IM_Records becomes a list of unsigned values; without the attribute
				// the pre-added null stays.
				hash[VirtualSubmodule.STRING_WRITEABLE_I_AND_M_RECORDS_ITEM] = ValueListHelper.SeparateUnsignedValueList(attributeValue);
			}
		}

		/// <summary>
		/// Fills the table for an AddValueDataItem from a DataItem element: Id and DataType are
		/// required, and the bit length comes from the data type or, for types without a fixed
		/// size, from the Length attribute given in bytes.
		/// </summary>
		protected void PrepareAddValueDataItem( XPathNavigator nav, ref Hashtable hash )
		{
			hash.Add( AddValueDataItem.STRING_ID_ITEM, null );
			hash.Add( AddValueDataItem.STRING_DATA_TYPE_ITEM, null );
			hash.Add( AddValueDataItem.STRING_DATA_TYPE_AS_STRING_ITEM, null );
			hash.Add( AddValueDataItem.STRING_DATA_LENGTH_ITEM, null );

			string attributeValue = nav.GetAttribute( "Id", string.Empty );
			// Id is mandatory: an empty value makes XmlConvert.ToUInt32 throw FormatException,
			// which is not a PreparationException and so is not turned into null by
			// CreateGsdObject.
			hash[AddValueDataItem.STRING_ID_ITEM] = XmlConvert.ToUInt32(attributeValue);

			attributeValue = nav.GetAttribute( "DataType", string.Empty );

			// The data type is kept twice, as an enum value and as the original attribute text.
			hash[AddValueDataItem.STRING_DATA_TYPE_ITEM] = Enums.ConvertDataItemTypeEnum(attributeValue);
			hash[AddValueDataItem.STRING_DATA_TYPE_AS_STRING_ITEM] = attributeValue;

			uint dataLength = Enums.GetDataItemTypeBitLength(attributeValue);

			// A bit length of zero from GetDataItemTypeBitLength marks a type without a fixed
			// size, so the Length attribute must supply it.
			if(dataLength == 0)
			{
				attributeValue = nav.GetAttribute("Length", string.Empty);
				if(attributeValue == string.Empty)
					throw new PreparationException(
	"If type of DataItem is 'OctetString' or 'VisibleString', the length attribute must be specified!");

				// Length counts bytes and is converted to bits: Length 4 gives 4 * 8 = 32;
				// uint.Parse with the invariant culture throws on text that is not a number.
				dataLength = uint.Parse(attributeValue, CultureInfo.InvariantCulture)*(uint)(8);
			}

			// The stored length is always in bits, whichever branch produced it.
			hash[AddValueDataItem.STRING_DATA_LENGTH_ITEM] = dataLength;
		}

		/// <summary>
		/// Adds network component diagnosis, RT classes, protocols, MIBs and media redundancy
		/// settings to the interface submodule table, read from V2.1 attributes and the
		/// MediaRedundancy child.
		/// </summary>
		protected override void PrepareInterfaceSubmodule(XPathNavigator nav, ref Hashtable hash)
		{
			hash.Add("IsNetworkComponentDiagnosisSupported", null);
			hash.Add(InterfaceSubmodule.STRING_SUPPORTED_RT_CLASSES_ITEM, null);
			hash.Add(InterfaceSubmodule.STRING_SUPPORTED_PROTOCOLS_ITEM, null);
			hash.Add(InterfaceSubmodule.STRING_SUPPORTED_MIBS_ITEM, null);
			hash.Add(InterfaceSubmodule.STRING_MR_SUPPORTED_ROLES_ITEM, null);
			hash.Add(InterfaceSubmodule.STRING_RT_MEDIA_REDUNDANCY_SUPPORTED_ITEM, null);
			hash.Add(InterfaceSubmodule.STRING_IS_MRP_SUPPORTED_ITEM, null);
			base.PrepareInterfaceSubmodule(nav, ref hash);

			string attributeValue;

			#region NetworkComponentDiagnosisSupported
			attributeValue = nav.GetAttribute( "NetworkComponentDiagnosisSupported", string.Empty );
			// false is passed to Help.GetBool as the default, and this entry is set in every case.
			hash["IsNetworkComponentDiagnosisSupported"] = Help.GetBool( attributeValue, false );
			#endregion

			#region SupportedRT_Classes
			attributeValue = nav.GetAttribute( "SupportedRT_Classes", string.Empty );
			if( attributeValue != string.Empty ) {
				// Missing list attributes leave their entries null rather than empty lists.
				hash[InterfaceSubmodule.STRING_SUPPORTED_RT_CLASSES_ITEM] = Help.SeparateTokenList( attributeValue );
			}
			#endregion

			#region SupportedProtocols
			attributeValue = nav.GetAttribute("SupportedProtocols", string.Empty);
			if(attributeValue != string.Empty)
			{
				hash[InterfaceSubmodule.STRING_SUPPORTED_PROTOCOLS_ITEM] = Help.SeparateTokenList( attributeValue );
			}
			#endregion

			#region SupportedMibs
			attributeValue = nav.GetAttribute("SupportedMibs", string.Empty);
			if(attributeValue != string.Empty)
			{
				hash[InterfaceSubmodule.STRING_SUPPORTED_MIBS_ITEM] = Help.SeparateTokenList( attributeValue );
			}
			#endregion


			#region MediaRedundancy
			// Only a direct MediaRedundancy child counts, and the element being present is enough
			// to mark MRP as supported, whatever attributes it has.
			XPathNodeIterator it = nav.SelectChildren("MediaRedundancy", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
			if(it.MoveNext())
			{
				hash[InterfaceSubmodule.STRING_IS_MRP_SUPPORTED_ITEM] = true;
				// Supported Roles
				attributeValue = it.Current.GetAttribute("SupportedRole", string.Empty);
				if(attributeValue != string.Empty)
				{
					hash[InterfaceSubmodule.STRING_MR_SUPPORTED_ROLES_ITEM] = 
						Help.SeparateTokenList( attributeValue );
				}
				// use default 'Client' if not specified
				else
				{
					// A MediaRedundancy element without SupportedRole gets the single role Client.
					ArrayList roles = new ArrayList();
					roles.Add("Client");
					hash[InterfaceSubmodule.STRING_MR_SUPPORTED_ROLES_ITEM] = roles;
				}

				// Media Redundancy
				attributeValue = it.Current.GetAttribute("RT_MediaRedundancySupported", string.Empty);
				// The default passed here is true, so a MediaRedundancy element without
				// RT_MediaRedundancySupported counts as supporting it.
				hash[InterfaceSubmodule.STRING_RT_MEDIA_REDUNDANCY_SUPPORTED_ITEM] = Help.GetBool(attributeValue, true);
			}
			else
			{
				// default for Interface submodules
				hash[InterfaceSubmodule.STRING_RT_MEDIA_REDUNDANCY_SUPPORTED_ITEM] = false;
				// Without MediaRedundancy the roles entry is an empty list rather than null, the
				// RT media redundancy flag is false, and the MRP flag keeps the null added at the
				// start.
				ArrayList roles = new ArrayList();
				hash[InterfaceSubmodule.STRING_MR_SUPPORTED_ROLES_ITEM] = roles;
			}
			#endregion
		}

		/// <summary>
		/// Adds port data: fiber optic and MAU types, power budget control, link state diagnosis,
		/// port deactivation and ring port settings, and derives the MRP flag from the two ring
		/// port attributes.
		/// </summary>
		protected override void PreparePortSubmodule(XPathNavigator nav, ref Hashtable hash)
		{
			hash.Add(PortSubmodule.STRING_FIBER_OPTIC_TYPES_ITEM, null);
			hash.Add(PortSubmodule.STRING_IS_POWER_BUDGET_CONTROL_SUPPORTED_ITEM, null);
			hash.Add(PortSubmodule.STRING_MAU_TYPES_ITEM, null);
			hash.Add("LinkStateDiagnosisCapability", null);
			hash.Add(PortSubmodule.STRING_IS_PORT_DEACTIVATION_SUPPORTED_ITEM, null);
			hash.Add(PortSubmodule.STRING_IS_MRP_SUPPORTED_ITEM, null);
			hash.Add(PortSubmodule.STRING_IS_DEFAULT_RINGPORT_ITEM, null);
			hash.Add(PortSubmodule.STRING_SUPPORTS_RINGPORT_CONFIG_ITEM, null);
			base.PreparePortSubmodule(nav, ref hash);

			string attributeValue;

			#region FiberOpticTypes
			attributeValue = nav.GetAttribute("FiberOpticTypes", string.Empty);
			if(attributeValue != string.Empty)
				hash[PortSubmodule.STRING_FIBER_OPTIC_TYPES_ITEM] = ValueListHelper.SeparateUnsignedValueList(attributeValue);
			#endregion

			#region PowerBudgetControlSupported

			attributeValue = nav.GetAttribute("PowerBudgetControlSupported", string.Empty);

			hash[PortSubmodule.STRING_IS_POWER_BUDGET_CONTROL_SUPPORTED_ITEM] = Help.GetBool(attributeValue, false);

			#endregion
			#region LinkStateDiagnosisCapability
			attributeValue = nav.GetAttribute("LinkStateDiagnosisCapability", string.Empty);
			if(attributeValue != string.Empty)
			{
				// An absent attribute defaults to GSDLsdcNone, so this entry is never null after
				// this method.
				hash["LinkStateDiagnosisCapability"] = Enums.ConvertLinkStateDiagnosisEnum(attributeValue);
			}
			else
				hash["LinkStateDiagnosisCapability"] = GSDI.LinkStateDiagnosisCapabilities.GSDLsdcNone;
			#endregion

			#region MAU Types
			// Read optional MAUTypes
			attributeValue = nav.GetAttribute("MAUTypes", string.Empty);
			// An explicit MAUTypes list takes precedence over the single MAU type the base may
			// have stored.
			if(attributeValue != string.Empty) // value set take all
				hash[PortSubmodule.STRING_MAU_TYPES_ITEM] = ValueListHelper.SeparateUnsignedValueList(attributeValue);
				// Check if MAUType is available and fill list accordingly
			else if(hash.ContainsKey(PortSubmodule.STRING_MAU_TYPE_ITEM) && hash[PortSubmodule.STRING_MAU_TYPE_ITEM] is GSDI.MauTypes)
			{
				// Used only when the base stored a GSDI.MauTypes value under the single-type key;
				// the enum is cast through int to uint so the list holds the same element type
				// that SeparateUnsignedValueList produces. Otherwise the MAUTypes entry stays
				// null.
				ArrayList MAUTypes = new ArrayList();
				GSDI.MauTypes Type = (GSDI.MauTypes)hash[PortSubmodule.STRING_MAU_TYPE_ITEM];
				MAUTypes.Add((uint)(int)Type);
				hash[PortSubmodule.STRING_MAU_TYPES_ITEM] = MAUTypes;
			}
			#endregion

			attributeValue = nav.GetAttribute("PortDeactivationSupported", string.Empty);

			hash[PortSubmodule.STRING_IS_PORT_DEACTIVATION_SUPPORTED_ITEM] = Help.GetBool(attributeValue, false);

			string isDefaultRingport = nav.GetAttribute("IsDefaultRingport", string.Empty);
			hash[PortSubmodule.STRING_IS_DEFAULT_RINGPORT_ITEM] = Help.GetBool(isDefaultRingport, false);

			string supportsRingportConfig = nav.GetAttribute("SupportsRingportConfig", string.Empty);
			hash[PortSubmodule.STRING_SUPPORTS_RINGPORT_CONFIG_ITEM] = Help.GetBool(supportsRingportConfig, false);

			// The MRP flag is computed from the raw attribute strings, not from the booleans
			// stored just above.
			if(IsMrpPort(supportsRingportConfig, isDefaultRingport))
			{
				hash[PortSubmodule.STRING_IS_MRP_SUPPORTED_ITEM] = true;
			}
			else
			{
				hash[PortSubmodule.STRING_IS_MRP_SUPPORTED_ITEM] = false;
			}
		}

		/// <summary>
		/// Returns true when both attributes are present with any value, or when either one reads
		/// as true through Help.GetBool. Example: SupportsRingportConfig absent and
		/// IsDefaultRingport false gives false; both present, even both false, gives true.
		/// </summary>
		private bool IsMrpPort(string supportsRingportConfig, string isDefaultRingPort)
		{
			bool bRetVal = false;

			if(!string.IsNullOrEmpty(supportsRingportConfig) && !string.IsNullOrEmpty(isDefaultRingPort))
			{
				bRetVal = true;
			}
			else if(Help.GetBool(supportsRingportConfig, false) || 
					Help.GetBool(isDefaultRingPort, false))
			{
				bRetVal = true;
			}

			return bRetVal;
		}

		/// <summary>
		/// Builds the F-parameter record from a layout fixed in code: the record length and the
		/// order of the Refs are decided here, and each Ref builder, most of them inherited from
		/// the base, fills its entry from the element.
		/// </summary>
		protected override void PrepareFParameterRecordData(XPathNavigator nav, ref Hashtable hash)
		{
			hash.Add(RecordData.STRING_INDEX_ITEM, null);
			hash.Add(RecordData.STRING_LENGTH_ITEM, null);
			hash.Add(RecordData.STRING_NAME_ITEM, null);
			hash.Add(RecordData.STRING_NAME_TEXT_ID_ITEM, null);
			hash.Add(RecordData.STRING_CONSTS_ITEM, null);
			hash.Add(RecordData.STRING_TRANSFER_SEQUENCE_ITEM, null);
			hash.Add(RecordData.STRING_REFS_ITEM, null);
			//new in 0201
			hash.Add("FParamDescCRC", null);

			string attributeValue;

			#region F_ParamDescCRC
			// F_ParamDescCRC is required: a missing attribute gives an empty string, and
			// XmlConvert.ToUInt32 throws FormatException.
			hash["FParamDescCRC"] = XmlConvert.ToUInt32(nav.GetAttribute("F_ParamDescCRC", string.Empty));
			#endregion
			#region Index
			attributeValue = nav.GetAttribute("Index", string.Empty);
			// Index is required in the same way; a missing or non-numeric value throws.
			hash[RecordData.STRING_INDEX_ITEM] = XmlConvert.ToUInt32(attributeValue);
			#endregion

			#region TransferSequence
			attributeValue = nav.GetAttribute("TransferSequence", string.Empty);
			// A missing TransferSequence becomes 0.
			if(attributeValue == string.Empty)
				hash[RecordData.STRING_TRANSFER_SEQUENCE_ITEM] = (uint)0;
			else
				hash[RecordData.STRING_TRANSFER_SEQUENCE_ITEM] = XmlConvert.ToUInt32(attributeValue);

			#endregion

			#region F_iPar_CRC check
			// A direct F_iPar_CRC child switches the layout: the record grows from 10 to 14 bytes,
			// because F_iPar_CRC takes bytes 8 to 11 and F_Par_CRC then moves to bytes 12 and 13.
			XPathNodeIterator nodes = nav.SelectChildren("F_iPar_CRC", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
			bool checkiPar = false;
			if (nodes.MoveNext())
			{
				checkiPar = true;
				hash[RecordData.STRING_LENGTH_ITEM] = (uint)14;
			}
			else
			{
				hash[RecordData.STRING_LENGTH_ITEM] = (uint)10;
			}
			#endregion
			#region Consts
			Hashtable hashRef = new Hashtable();
			hashRef.Add(ValueItem.STRING_BYTE_OFFSET_ITEM, null);
			hashRef.Add(ValueItem.STRING_VALUES_ITEM, null);

			ArrayList allConsts = new ArrayList();
			// The record carries a single const entry, built by the base helper without reading
			// the element.
			object go = PrepareFParameterRecordDataCreateConst();
			allConsts.Add(go);

			hash[RecordData.STRING_CONSTS_ITEM] = allConsts;

			#endregion

			#region Refs

			// One table is shared by every Ref builder; each builder overwrites its keys before
			// filling its RefData, so a key a builder does not set keeps the value left by the
			// previous builder.
			hashRef = new Hashtable();
			hashRef.Add(RefData.STRING_DATA_TYPE_ITEM, null);
			hashRef.Add(RefData.STRING_BYTE_OFFSET_ITEM, null);
			hashRef.Add(RefData.STRING_BIT_OFFSET_ITEM, null);
			hashRef.Add(RefData.STRING_BIT_LENGTH_ITEM, null);
			hashRef.Add(RefData.STRING_IS_CHANGEABLE_ITEM, null);
			hashRef.Add(RefData.STRING_IS_VISIBLE_ITEM, null);
			hashRef.Add(RefData.STRING_NAME_ITEM, null);
			hashRef.Add(RefData.STRING_NAME_TEXT_ID_ITEM, null);
			hashRef.Add(RefData.STRING_HELP_ITEM, null);
			hashRef.Add(RefData.STRING_VALUE_GSD_ID_ITEM, null);
			hashRef.Add(RefData.STRING_DEFAULT_VALUE_ITEM, null);
			hashRef.Add(RefData.STRING_VALUES_ITEM, null);
			hashRef.Add(RefData.STRING_VALUE_TYPE_ITEM, null);

			ArrayList alRef = new ArrayList();
			// Refs are appended in record order; F_iPar_CRC is inserted only when its child
			// element exists, just before F_Par_CRC, which matches the byte layout chosen above.
			go = PrepareFParameterRecordDataCreateRefFCheckIPar(nav, ref hashRef);
			alRef.Add(go);
			go = PrepareFParameterRecordDataCreateRefFSil(nav, ref hashRef);
			alRef.Add(go);
			go = PrepareFParameterRecordDataCreateRefFCrcLength(nav, ref hashRef);
			alRef.Add(go);
			go = PrepareFParameterRecordDataCreateRefFBlockID(nav, ref hashRef);
			alRef.Add(go);
			go = PrepareFParameterRecordDataCreateRefFParVersion(nav, ref hashRef);
			alRef.Add(go);
			go = PrepareFParameterRecordDataCreateRefFSourceAdd(nav, ref hashRef);
			alRef.Add(go);
			go = PrepareFParameterRecordDataCreateRefFDestAdd(nav, ref hashRef);
			alRef.Add(go);
			go = PrepareFParameterRecordDataCreateRefFWdTime(nav, ref hashRef);
			alRef.Add(go);
			if (checkiPar)
			{
				go = PrepareFParameterRecordDataCreateRefFiParCrc(nav, ref hashRef);
				alRef.Add(go);
			}
			// F_Par_CRC always comes last; its override chooses the byte offset from whether
			// F_iPar_CRC is present.
			go = PrepareFParameterRecordDataCreateRefFParCrc(nav, ref hashRef);
			alRef.Add(go);

			hash[RecordData.STRING_REFS_ITEM] = alRef;
			#endregion

		}

		/// <summary>
		/// Builds the F_iPar_CRC Ref as an unsigned 32-bit value at byte 8, bit 0, changeable and
		/// visible, whose allowed range covers the whole uint span.
		/// </summary>
		protected virtual object PrepareFParameterRecordDataCreateRefFiParCrc(XPathNavigator nav, ref Hashtable hash)
		{
			hash[RefData.STRING_NAME_ITEM] = "F_iPar_CRC";
			hash[RefData.STRING_NAME_TEXT_ID_ITEM] = "F_iPar_CRC";
			hash[RefData.STRING_DATA_TYPE_ITEM] = GSDI.DataTypes.GSDUnsigned32;
			hash[RefData.STRING_BYTE_OFFSET_ITEM] = (uint)8;
			hash[RefData.STRING_BIT_OFFSET_ITEM] = (uint)0;
			hash[RefData.STRING_BIT_LENGTH_ITEM] = (uint)32;
			hash[RefData.STRING_HELP_ITEM] = string.Empty;
			hash[RefData.STRING_VALUE_GSD_ID_ITEM] = string.Empty;
			hash[RefData.STRING_VALUE_TYPE_ITEM] = GSDI.ValueTypes.GSDArea;
			hash[RefData.STRING_IS_CHANGEABLE_ITEM] = true;
			hash[RefData.STRING_IS_VISIBLE_ITEM] = true;

			#region DefaultValue
			uint defaultValue = 0;

			XPathNodeIterator children = nav.SelectChildren("F_iPar_CRC", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
			if(children.MoveNext())
			{
				// DefaultValue comes from the F_iPar_CRC child; a missing child or an empty
				// attribute keeps 0, and text that is not a uint makes XmlConvert throw.
				string attributeValue = children.Current.GetAttribute("DefaultValue", string.Empty);
				if(attributeValue.Length > 0)
				{
					defaultValue = XmlConvert.ToUInt32(attributeValue);
				}
			}
			hash[RefData.STRING_DEFAULT_VALUE_ITEM] = defaultValue;
			#endregion

			#region Values
			Hashtable hashRef = new Hashtable();
			hashRef.Add(AreaItem.STRING_MIN_VALUE_ITEM, null);
			hashRef.Add(AreaItem.STRING_MAX_VALUE_ITEM, null);

			ArrayList als = new ArrayList();
			GsdObject goVIAreal = new AreaItem();
			hashRef[AreaItem.STRING_MIN_VALUE_ITEM] = (uint)0;
			// A single area from 0 to uint.MaxValue, so any 32-bit value is allowed.
			hashRef[AreaItem.STRING_MAX_VALUE_ITEM] = uint.MaxValue;
			bool ret = goVIAreal.Fill(hashRef);
			if(!ret)
				throw new PreparationException("ValueItem couldn't be filled with data!");
			als.Add(goVIAreal);
			hash[RefData.STRING_VALUES_ITEM] = als;
			#endregion

			GsdObject go = new RefData();
			// Fill runs on the shared table passed in by reference; a false result throws
			// PreparationException from inside the F-parameter preparation.
			bool filled = go.Fill(hash);
			if(!filled)
				throw new PreparationException("RefData couldn't be filled with data!");

			return go;
		}

		/// <summary>
		/// Without F_iPar_CRC the base layout is used unchanged; with it, F_Par_CRC is an unsigned
		/// 16-bit value at byte 12, directly after the 4-byte F_iPar_CRC that starts at byte 8.
		/// </summary>
		protected override object PrepareFParameterRecordDataCreateRefFParCrc(XPathNavigator nav, ref Hashtable hash)
		{
			XPathNodeIterator nodes = nav.SelectChildren("F_iPar_CRC", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");

			if (!nodes.MoveNext())
			{
				return base.PrepareFParameterRecordDataCreateRefFParCrc(nav, ref hash);
			}
			else
			{
				hash[RefData.STRING_NAME_ITEM] = "F_Par_CRC";
				hash[RefData.STRING_NAME_TEXT_ID_ITEM] = "F_Par_CRC";
				hash[RefData.STRING_DATA_TYPE_ITEM] = GSDI.DataTypes.GSDUnsigned16;
				hash[RefData.STRING_BYTE_OFFSET_ITEM] = (uint)12;
				hash[RefData.STRING_BIT_OFFSET_ITEM] = (uint)0;
				hash[RefData.STRING_BIT_LENGTH_ITEM] = (uint)16;
				hash[RefData.STRING_HELP_ITEM] = string.Empty;
				hash[RefData.STRING_VALUE_GSD_ID_ITEM] = string.Empty;
				hash[RefData.STRING_VALUE_TYPE_ITEM] = GSDI.ValueTypes.GSDArea;
				hash[RefData.STRING_IS_CHANGEABLE_ITEM] = true;
				hash[RefData.STRING_IS_VISIBLE_ITEM] = true;

				#region DefaultValue
				// Used when there is no F_Par_CRC child or no DefaultValue attribute on it.
				ushort defaultValue = 53356;
				XPathNodeIterator children = nav.SelectChildren("F_Par_CRC", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
				if(children.MoveNext())
				{
					// Convert.ToUInt16 with the invariant culture throws OverflowException above
					// 65535 and FormatException for non-numeric text.
					string attributeValue = children.Current.GetAttribute("DefaultValue", string.Empty);
					if(attributeValue.Length > 0)
						defaultValue = Convert.ToUInt16(attributeValue, CultureInfo.InvariantCulture);
				}
				hash[RefData.STRING_DEFAULT_VALUE_ITEM] = defaultValue;
				#endregion

				#region Values
				Hashtable hashRef = new Hashtable();
				hashRef.Add(AreaItem.STRING_MIN_VALUE_ITEM, null);
				hashRef.Add(AreaItem.STRING_MAX_VALUE_ITEM, null);

				ArrayList als = new ArrayList();
				GsdObject goVIAreal = new AreaItem();
				// The range is typed ushort to match the 16-bit data type and spans 0 to 65535.
				hashRef[AreaItem.STRING_MIN_VALUE_ITEM] = (ushort)0;
				hashRef[AreaItem.STRING_MAX_VALUE_ITEM] = (ushort)65535;
				bool ret = goVIAreal.Fill(hashRef);
				if(!ret)
					throw new PreparationException("ValueItem couldn't be filled with data!");
				als.Add(goVIAreal);
				hash[RefData.STRING_VALUES_ITEM] = als;
				#endregion

				GsdObject go = new RefData();
				bool filled = go.Fill(hash);
				if(!filled)
					throw new PreparationException("RefData couldn't be filled with data!");

				return go;
			}
		}

		/// <summary>
		/// Factory method to prepare the data hash for a new GSD-Interpreter object.
		/// </summary>
		/// <param name="nav">Xml node for which the GSD-Interpreter object should be created.</param>
		/// <param name="hash">Hash where the prepared data should be stored.</param>
		protected virtual void PrepareProfileChannelDiagnostic(XPathNavigator nav, ref Hashtable hash)
		{
			// Profile channel diagnostics need API, ErrorType and a Name child; Help is optional,
			// and nested ProfileExtChannelDiagItem elements become sub-diagnostics.
			hash.Add(ProfileChannelDiagnostic.STRING_API_ITEM, null);
			hash.Add(ProfileChannelDiagnostic.STRING_ERROR_TYPE_ITEM, null);
			hash.Add(ChannelDiagnostic.STRING_NAME_ITEM, null);
			hash.Add(ChannelDiagnostic.STRING_NAME_TEXT_ID_ITEM, null);
			hash.Add(ChannelDiagnostic.STRING_HELP_ITEM, null);
			hash.Add(ChannelDiagnostic.STRING_HELP_TEXT_ID_ITEM, null);
			hash.Add(ProfileChannelDiagnostic.STRING_PROFILE_EXTENDED_CHANNEL_DIAGNOSTICS_ITEM, null);

			XPathNodeIterator nodes;
			string attributeValue;

			#region API
			attributeValue = nav.GetAttribute("API", string.Empty);
			// API is parsed without an empty check, so a missing API attribute throws
			// FormatException.
			hash[ProfileChannelDiagnostic.STRING_API_ITEM] = XmlConvert.ToUInt32(attributeValue);
			#endregion

			#region ErrorType
			attributeValue = nav.GetAttribute("ErrorType", string.Empty);
			hash[ProfileChannelDiagnostic.STRING_ERROR_TYPE_ITEM] = XmlConvert.ToUInt32(attributeValue);
			#endregion

			#region Name
			nodes = nav.SelectChildren("Name", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
			// A missing Name throws PreparationException, which CreateGsdObject turns into null,
			// and PrepareDevice then throws CreationException.
			if(!nodes.MoveNext())
				throw new PreparationException("Element 'Name' isn't available from the '" + nav.LocalName + "' element!");

			// The name is stored both as the result of base.GetText on the element and as its
			// TextId attribute.
			hash[ChannelDiagnostic.STRING_NAME_ITEM] = base.GetText(nodes.Current);
			hash[ChannelDiagnostic.STRING_NAME_TEXT_ID_ITEM] = nodes.Current.GetAttribute("TextId", string.Empty);
			#endregion

			#region Help
			nodes = nav.SelectChildren("Help", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
			if(nodes.MoveNext())
			{
				hash[ChannelDiagnostic.STRING_HELP_ITEM] = base.GetText(nodes.Current);
				hash[ChannelDiagnostic.STRING_HELP_TEXT_ID_ITEM] = nodes.Current.GetAttribute("TextId", string.Empty);
			}
			#endregion
			#region ProfileExtChannelDiagItem -> Sub ChannelDiagItems

			// Extended items are found at any depth below this item; the list stays null when
			// there are none.
			nodes = nav.SelectDescendants("ProfileExtChannelDiagItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile", false);

			object go;
			ArrayList al = null;
			while(nodes.MoveNext())
			{
				if(al == null)
					al = new ArrayList(nodes.Count);

				go = CreateGsdObject(ObjectNames.PROFILE_EXTENDED_CHANNEL_DIAGNOSTIC, nodes.Current);
				if(go == null)
					throw new CreationException("Object 'ProfileExtendedChannelDiagnostic' couldn't be created!");

				al.Add(go);
			}

			hash[ProfileChannelDiagnostic.STRING_PROFILE_EXTENDED_CHANNEL_DIAGNOSTICS_ITEM] = al;
			#endregion
		}


		/// <summary>
		/// After the base extended diagnostic is prepared, every DataItem below it becomes an
		/// AddValueDataItem; the entry stays null when there are none.
		/// </summary>
		protected override void PrepareExtendedChannelDiagnostic(XPathNavigator nav, ref Hashtable hash)
		{
			hash.Add("ExtChannelAddValueDataItems", null);
			base.PrepareExtendedChannelDiagnostic(nav, ref hash);

			#region DataItem -> Sub AddValueDataItem

			XPathNodeIterator nodes = nav.SelectDescendants("DataItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile", false);

			object go;
			ArrayList al = null;
			while(nodes.MoveNext())
			{
				if(al == null)
					al = new ArrayList(nodes.Count);

				// Each DataItem is routed through CreateGsdObject to PrepareAddValueDataItem; a
				// null result stops preparation with CreationException.
				go = CreateGsdObject( ObjectNames.ADD_VALUE_DATA_ITEM, nodes.Current );
				if(go == null)
					throw new CreationException("Object 'AddValueDataItem' couldn't be created!");

				al.Add(go);
			}

			hash["ExtChannelAddValueDataItems"] = al;
			#endregion
		}

		/// <summary>
		/// Follows PrepareProfileChannelDiagnostic with looser rules: API, Name and Help are
		/// optional, ErrorType is still required, and DataItems are collected under their own key.
		/// </summary>
		protected virtual void PrepareProfileExtendedChannelDiagnostic(XPathNavigator nav, ref Hashtable hash)
		{
			hash.Add(ChannelDiagnostic.STRING_API_ITEM, null);
			hash.Add(ChannelDiagnostic.STRING_ERROR_TYPE_ITEM, null);
			hash.Add(ChannelDiagnostic.STRING_NAME_ITEM, null);
			hash.Add(ChannelDiagnostic.STRING_NAME_TEXT_ID_ITEM, null);
			hash.Add(ChannelDiagnostic.STRING_HELP_ITEM, null);
			hash.Add(ChannelDiagnostic.STRING_HELP_TEXT_ID_ITEM, null);
			hash.Add("ProfileExtChannelAddValueDataItems", null);

			XPathNodeIterator nodes;
			string attributeValue;

			#region API
			attributeValue = nav.GetAttribute("API", string.Empty);
			if(attributeValue != string.Empty)
			{
				// An absent API leaves the pre-added null.
				hash[ChannelDiagnostic.STRING_API_ITEM] = XmlConvert.ToUInt32(attributeValue);
			}
			#endregion

			#region ErrorType
			attributeValue = nav.GetAttribute("ErrorType", string.Empty);
			// ErrorType is parsed unconditionally, so an empty value throws FormatException.
			hash[ChannelDiagnostic.STRING_ERROR_TYPE_ITEM] = XmlConvert.ToUInt32(attributeValue);
			#endregion

			#region Name
			nodes = nav.SelectChildren("Name", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
			if(nodes.MoveNext())
			{
				hash[ChannelDiagnostic.STRING_NAME_ITEM] = base.GetText(nodes.Current);
				hash[ChannelDiagnostic.STRING_NAME_TEXT_ID_ITEM] = nodes.Current.GetAttribute("TextId", string.Empty);
			}
			#endregion

			#region Help
			nodes = nav.SelectChildren("Help", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
			if(nodes.MoveNext())
			{
				hash[ChannelDiagnostic.STRING_HELP_ITEM] = base.GetText(nodes.Current);
				hash[ChannelDiagnostic.STRING_HELP_TEXT_ID_ITEM] = nodes.Current.GetAttribute("TextId", string.Empty);
			}
			#endregion
			#region DataItem -> Sub Add Value DataItems

			nodes = nav.SelectDescendants("DataItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile", false);

			object go;
			ArrayList al = null;
			while(nodes.MoveNext())
			{
				if(al == null)
					al = new ArrayList(nodes.Count);

				go = CreateGsdObject( ObjectNames.ADD_VALUE_DATA_ITEM, nodes.Current );
				if(go == null)
					throw new CreationException("Object 'AddValueDataItem' couldn't be created!");

				al.Add(go);
			}

			hash["ProfileExtChannelAddValueDataItems"] = al;
			#endregion
		}

		/// <summary>
		/// Factory method to prepare the data hash for a new GSD-Interpreter object.
		/// </summary>
		/// <param name="nav">Xml node for which the GSD-Interpreter object should be created.</param>
		/// <param name="hash">Hash where the prepared data should be stored.</param>
		protected override void PrepareRefData(XPathNavigator nav, ref Hashtable hash)
		{
			// Pre-added so the Length key exists even when the attribute is missing.
			hash.Add(StructureNames.LENGTH_ATTRIBUTE, null);

			base.PrepareRefData(nav, ref hash);

			string attributeValue;

			#region Length

			attributeValue = nav.GetAttribute("Length", string.Empty);
			if(attributeValue != string.Empty)
			{
				// For string types the bit length is the byte count times eight: Length 10 on a
				// VisibleString gives 80 bits and replaces the bit length the base derived; other
				// data types only record Length and keep the base bit length.
				uint length = uint.Parse(attributeValue, CultureInfo.InvariantCulture);
				hash[StructureNames.LENGTH_ATTRIBUTE] = XmlConvert.ToUInt32(attributeValue);

				attributeValue = nav.GetAttribute("DataType", string.Empty);
				if(attributeValue == "VisibleString" || attributeValue == "OctetString")
				{
					hash[RefData.STRING_BIT_LENGTH_ITEM] = length * 8;
				}
			}
			#endregion
		}

		/// <summary>
		/// Factory method to prepare the data hash for a new GSD-Interpreter object.
		/// </summary>
		/// <param name="nav">Xml node for which the GSD-Interpreter object should be created.</param>
		/// <param name="hash">Hash where the prepared data should be stored.</param>
		protected virtual void PrepareSlot(XPathNavigator nav, ref Hashtable hash)
		{
			// A SlotItem supplies its name through GetText, its TextId and a required SlotNumber;
			// a missing or non-numeric SlotNumber makes XmlConvert throw.
			hash.Add(Slot.STRING_NAME_ITEM, null);
			hash.Add(Slot.STRING_NAME_TEXT_ID_ITEM, null);
			hash.Add(Slot.STRING_SLOT_NUMBER_ITEM, null);

			hash[Slot.STRING_NAME_ITEM] = base.GetText(nav);
			hash[Slot.STRING_NAME_TEXT_ID_ITEM] = nav.GetAttribute("TextId", string.Empty);
			string attributeValue = nav.GetAttribute("SlotNumber", string.Empty);
			hash[Slot.STRING_SLOT_NUMBER_ITEM] = XmlConvert.ToUInt32(attributeValue);
		}

		#endregion

		#region physical submodules

		/// <summary>
		/// Creates a VirtualSubmodule for each SubmoduleItem in the document and stores it in
		/// CStore.VirtualSubmodules; this must run before anything resolves SubmoduleItemRef
		/// targets.
		/// </summary>
		protected virtual void CreatePhysicalSubmodules()
		{
			XPathNavigator nav = this.Gsd.CreateNavigator();
			XPathNodeIterator submodules = nav.Select((XPathExpression)Expressions[ExpressionNames.SUBMODULE_ITEM]);

			while(submodules.MoveNext())
			{
				string name = ObjectNames.SUBMODULE;

				// ObjectNames.SUBMODULE dispatches to PrepareVirtualSubmodule, so each
				// SubmoduleItem becomes a VirtualSubmodule.
				ModuleObject go = (ModuleObject) CreateGsdObject(name, submodules.Current);
				if(go == null)
					throw new CreationException("Object 'Module' couldn't be created!");

				// The key is the collapsed GsdID, the form that PrepareDeviceAccessPoint and
				// PrepareModule use for their lookups.
				CStore.VirtualSubmodules.Add(Help.CollapseWhitespace(go.GsdID), go);
			}
		}

		/// <summary>
		/// Create all Modules of a GSD file (see names of constants).
		/// </summary>
		protected override void CreateModules()
		{
			// Stores one module object per ModuleItem in CStore.Modules under its GsdID;
			// PrepareDAPModulePlugData later looks modules up there.
			XPathNavigator nav = this.Gsd.CreateNavigator();
			XPathNodeIterator modules = nav.Select((XPathExpression)Expressions[ExpressionNames.MODULE_ITEM]);

			// With no ModuleItem nothing is stored.
			if(modules.Count == 0)
				return;

			while(modules.MoveNext())
			{
				string name = ObjectNames.MODULE;

				ModuleObject go = (ModuleObject) CreateGsdObject(name, modules.Current);
				if(go == null)
					throw new CreationException("Object 'Module' couldn't be created!");

				CStore.Modules.Add(go.GsdID, go);
			}
		}

		/// <summary>
		/// Factory method to prepare the data hash for a new GSD-Interpreter object.
		/// </summary>
		/// <param name="nav">Xml node for which the GSD-Interpreter object should be created.</param>
		/// <param name="hash">Hash where the prepared data should be stored.</param>
		protected virtual void PrepareSubmoduleStructureElement(XPathNavigator nav, ref Hashtable hash)
		{
			// The submodule type is set only when the node is a SubmoduleItem; for any other
			// element the key stays null, and the shared structure fields come from the base.
			hash.Add(SubmoduleStructureElement.STRING_SUBMODULE_TYPE_ITEM, null);

			if(nav.LocalName == GSDML.Elements.SUBMODULE_ITEM)
			{
				hash[SubmoduleStructureElement.STRING_SUBMODULE_TYPE_ITEM] = ObjectNames.SUBMODULE;
			}

			base.PrepareStructureElement(nav, ref hash);
		}

		/// <summary>
		/// Factory method to prepare the data hash for a new GSD-Interpreter object.
		/// </summary>
		/// <param name="nav">Xml node for which the GSD-Interpreter object should be created.</param>
		/// <param name="hash">Hash where the prepared data should be stored.</param>
		protected override void PrepareModuleStructureElement(XPathNavigator nav, ref Hashtable hash)
		{
			// Builds the module structure element and lists only the physical submodules whose
			// placement can change; references that are fully or effectively constant are left
			// out.
			hash.Add(ModuleStructureElement.STRING_SUBMODULES_ITEM, null);

			base.PrepareStructureElement(nav, ref hash);

			XPathNodeIterator nodes = nav.SelectDescendants("SubmoduleItemRef", "http://www.profibus.com/GSDML/2003/11/DeviceProfile", false);

			if(nodes.Count > 0)
			{
				ArrayList al = new ArrayList();

				while(nodes.MoveNext())
				{

					string fixedIn	= nodes.Current.GetAttribute("FixedInSubslots", string.Empty);
					string usedIn	= nodes.Current.GetAttribute("UsedInSubslots", string.Empty);
					string allowedIn= nodes.Current.GetAttribute("AllowedInSubslots", string.Empty);

					bool bAdd = true;
					if(fixedIn != string.Empty && usedIn == string.Empty && allowedIn == string.Empty)
					{
						// full constant 'SubmoduleItemRef'
						bAdd = false;
					}
					else if (fixedIn != string.Empty && usedIn == string.Empty && allowedIn != string.Empty)
					{
						// The reference counts as constant when FixedInSubslots and
						// AllowedInSubslots have the same length and match position by position.
						// Example: Fixed 1 2 with Allowed 1 2 is skipped; Fixed 1 2 with Allowed 1
						// 3 breaks at index 1 and is kept; lists of different length are kept too.
						List<uint> sa = ValueListHelper.SeparateUnsignedValueList(allowedIn);
						List<uint> sf = ValueListHelper.SeparateUnsignedValueList(fixedIn);
						if(sa.Count == sf.Count)
						{
							for(int i = 0; i < sa.Count; i ++)
							{
								if(sa[i] == sf[i])
								{
									// still constant
									bAdd = false;
								}
								else
								{
									// no longer constant
									bAdd = true;
									break;
								}
							}
						}
					}
						
					if(bAdd)
					{
						// Indexes SStore.PhysicalSubmodules by target, so
						// CreateSubmoduleStructureElements must have run first.
						al.Add(SStore.PhysicalSubmodules[nodes.Current.GetAttribute("SubmoduleItemTarget", string.Empty)]);
					}
				}

				al.TrimToSize();

				// Unlike the access point version, the list is stored even when every reference
				// was skipped, leaving an empty list.
				hash[ModuleStructureElement.STRING_SUBMODULES_ITEM] = al;
			}
		}


		/// <summary>
		/// Factory method to prepare the data hash for a new GSD-Interpreter object.
		/// </summary>
		/// <param name="nav">Xml node for which the GSD-Interpreter object should be created.</param>
		/// <param name="hash">Hash where the prepared data should be stored.</param>
		protected override void PrepareAccessPointStructureElement(XPathNavigator nav, ref Hashtable hash)
		{
			// Applies the constant-reference filter to submodules and then to modules of an access
			// point; each list is stored only when it has at least one entry, otherwise the
			// pre-added null stays.
			hash.Add(ModuleStructureElement.STRING_SUBMODULES_ITEM, null);
			hash.Add(ModuleStructureElement.STRING_MODULES_ITEM, null);

			base.PrepareStructureElement(nav, ref hash);

			XPathNodeIterator nodes;
			ArrayList al;

			#region SubmoduleItemRef -> Submodules

			nodes = nav.SelectDescendants("SubmoduleItemRef", "http://www.profibus.com/GSDML/2003/11/DeviceProfile", false);

			if(nodes.Count > 0)
			{
				al = new ArrayList();

				while(nodes.MoveNext())
				{

					string fixedIn	= nodes.Current.GetAttribute("FixedInSubslots", string.Empty);
					string usedIn	= nodes.Current.GetAttribute("UsedInSubslots", string.Empty);
					string allowedIn= nodes.Current.GetAttribute("AllowedInSubslots", string.Empty);

					// Check:
					// in case we have fully constant values (no UsedInSubslots, no AllowedInSubslots)
					// in case we have bloced constant values
					//  if values of UsedInSoltSubslots equal the values of AllowedInSubslots
					//  then the SubmoduleItemRef changes from blocked constant to fully constant
					//  and has to be ignored
					bool bAdd = true;
					if(fixedIn != string.Empty && usedIn == string.Empty && allowedIn == string.Empty)
					{
						// full constant 'SubmoduleItemRef'
						bAdd = false;
					}
					else if (fixedIn != string.Empty && usedIn == string.Empty && allowedIn != string.Empty)
					{
						// Same position-by-position comparison as in
						// PrepareModuleStructureElement: an AllowedInSubslots list equal to
						// FixedInSubslots keeps the reference constant.
						List<uint> sa = ValueListHelper.SeparateUnsignedValueList(allowedIn);
						List<uint> sf = ValueListHelper.SeparateUnsignedValueList(fixedIn);
						if(sa.Count == sf.Count)
						{
							for(int i = 0; i < sa.Count; i ++)
							{
								if(sa[i] == sf[i])
								{
									// still constant
									bAdd = false;
								}
								else
								{
									// no longer constant
									bAdd = true;
									break;
								}
							}
						}
					}
						
					if(bAdd)
					{
						// Requires SStore.PhysicalSubmodules to hold every referenced submodule
						// target.
						al.Add(SStore.PhysicalSubmodules[nodes.Current.GetAttribute("SubmoduleItemTarget", string.Empty)]);
					}
				}

				al.TrimToSize();

				if(al.Count > 0)
					hash[ModuleStructureElement.STRING_SUBMODULES_ITEM] = al;
			}

			#endregion

			#region ModuleItemRef -> Modules

			nodes = nav.SelectDescendants("ModuleItemRef", "http://www.profibus.com/GSDML/2003/11/DeviceProfile", false);

			// Without any ModuleItemRef the method ends here, and the modules entry stays null.
			if(nodes.Count == 0)
				return;

			al = new ArrayList();

			while(nodes.MoveNext())
			{
				bool bAdd = true;

				// Modules are checked with the slot attributes FixedInSlots, UsedInSlots and
				// AllowedInSlots rather than the subslot ones.
				string fixedIn	= nodes.Current.GetAttribute("FixedInSlots", string.Empty);
				string usedIn	= nodes.Current.GetAttribute("UsedInSlots", string.Empty);
				string allowedIn= nodes.Current.GetAttribute("AllowedInSlots", string.Empty);

				if(fixedIn != string.Empty && usedIn == string.Empty && allowedIn == string.Empty)
				{
					// full constant 'ModuleItemRef'
					bAdd = false;
				}
				else if (fixedIn != string.Empty && usedIn == string.Empty && allowedIn != string.Empty)
				{
					List<uint> sa = ValueListHelper.SeparateUnsignedValueList(allowedIn);
					List<uint> sf = ValueListHelper.SeparateUnsignedValueList(fixedIn);
					if(sa.Count == sf.Count)
					{
						for(int i = 0; i < sa.Count; i ++)
						{
							if(sa[i] == sf[i])
							{
								// still constant
								bAdd = false;
							}
							else
							{
								// no longer constant
								bAdd = true;
								break;
							}
						}
					}
				}
					
				// A module reference that looks constant is still listed if the module it targets
				// contains a submodule reference that can change; the target ModuleItem is found
				// by ID across the whole document.
				if(!bAdd)
				{
					XPathNodeIterator children = nav.Select((XPathExpression) Expressions[ExpressionNames.MODULE_ITEM]);
					string target = nodes.Current.GetAttribute("ModuleItemTarget", string.Empty);
					// Both loops stop once bAdd turns true, so the first changeable inner
					// reference decides.
					while(children.MoveNext() && bAdd == false)
					{
						string id = children.Current.GetAttribute("ID", string.Empty);
						// The ID comparison is exact and culture-invariant, with no whitespace
						// collapsing.
						if(string.Compare(target, id, StringComparison.InvariantCulture) == 0)
						{
							// check all submodule item refs of the module
							// A module has fully constant item ref but items refs of 
							// inner submodules could have a changable character
							// due to using the submodule inside different modules  
							XPathNodeIterator innerSubmodules = children.Current.SelectDescendants("SubmoduleItemRef", "http://www.profibus.com/GSDML/2003/11/DeviceProfile", false);

							while(innerSubmodules.MoveNext() && bAdd == false)
							{
								string innerFixedIn	= 
									innerSubmodules.Current.GetAttribute("FixedInSubslots", string.Empty);
								string innerUsedIn	= 
									innerSubmodules.Current.GetAttribute("UsedInSubslots", string.Empty);
								string innerAllowedIn= 
									innerSubmodules.Current.GetAttribute("AllowedInSubslots", string.Empty);

								// With FixedIn and AllowedIn but no UsedIn, an inner reference is
								// changeable only if the two lists differ at some position; lists
								// of different length leave bAdd false here. Any other combination
								// that includes UsedInSubslots or lacks FixedInSubslots makes the
								// module changeable, while a FixedIn-only reference keeps it
								// constant.
								if(innerFixedIn != string.Empty && innerUsedIn == string.Empty && innerAllowedIn != string.Empty)
								{
									List<uint> sa = ValueListHelper.SeparateUnsignedValueList(innerAllowedIn);
									List<uint> sf = ValueListHelper.SeparateUnsignedValueList(innerFixedIn);
									if(sa.Count == sf.Count)
									{
										for(int i = 0; i < sa.Count; i ++)
										{
											if(sa[i] != sf[i])
											{
												// changable inner submodule item ref
												// so we have to add it
												bAdd = true;
												break;
											}
										}
									}
								}
								else if(!(innerFixedIn != string.Empty && innerUsedIn == string.Empty) ||
									innerAllowedIn != string.Empty)
								{
									//changable inner submodule item ref
									// so we have to add it
									bAdd = true;
								}
							}
						}
					}
				}

				if(bAdd)
				{
					// Indexes SStore.Modules by target, so CreateModuleStructureElements must have
					// stored the module first.
					al.Add(SStore.Modules[nodes.Current.GetAttribute("ModuleItemTarget", string.Empty)]);
				}
			}

			al.TrimToSize();

			if(al.Count > 0)
				hash[ModuleStructureElement.STRING_MODULES_ITEM] = al;

			#endregion
		}

		#endregion

		#region structure elements

		/// <summary>
		/// After GsdInterpreter objects are created, structure objects 
		/// has to be created too.
		/// </summary>
		/// <seealso cref="CreateModules"/>
		protected override void CreateSubmoduleStructureElements()
		{
			// Creates a SubmoduleStructureElement for each SubmoduleItem and stores it in
			// SStore.PhysicalSubmodules by GsdID; the module and access point structure
			// preparations index that store.
			XPathNavigator nav = this.Gsd.CreateNavigator();
			XPathNodeIterator submodules = nav.Select((XPathExpression)Expressions[ExpressionNames.SUBMODULE_ITEM]);

			if(submodules.Count == 0)
				return;

			while(submodules.MoveNext())
			{
				string name = ObjectNames.SUBMODULE_STRUCTURE_ELEMENT;

				// This name dispatches in CreateGsdObject to PrepareSubmoduleStructureElement.
				SubmoduleStructureElement go = (SubmoduleStructureElement) this.CreateGsdObject(name, submodules.Current);
				if(go == null)
					throw new CreationException("Object 'SubmoduleStructureElement' couldn't be created!");

				SStore.PhysicalSubmodules.Add(go.GsdID, go);
			}
		}

		/// <summary>
		/// After GsdInterpreter objects are created, structure objects 
		/// has to be created too.
		/// </summary>
		/// <seealso cref="CreateModules"/>
		protected override void CreateModuleStructureElements()
		{
			// Stores one ModuleStructureElement per ModuleItem in SStore.Modules;
			// PrepareAccessPointStructureElement indexes this store, so this must run before
			// access point structure elements are built.
			XPathNavigator nav = this.Gsd.CreateNavigator();
			XPathNodeIterator modules = nav.Select((XPathExpression)Expressions[ExpressionNames.MODULE_ITEM]);

			if(modules.Count == 0)
				return;

			while(modules.MoveNext())
			{
				string name = ObjectNames.MODULE_STRUCTURE_ELEMENT;

				// This name goes to the base factory, which can reach
				// PrepareModuleStructureElement in this class through virtual dispatch; that
				// preparation reads SStore.PhysicalSubmodules, so submodule structure elements
				// must already exist.
				ModuleStructureElement go = (ModuleStructureElement) this.CreateGsdObject(name, modules.Current);
				if(go == null)
					throw new CreationException("Object 'ModuleStructureElement' couldn't be created!");

				SStore.Modules.Add(go.GsdID, go);
			}
		}
		#endregion
	}
}
