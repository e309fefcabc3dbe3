/*
 * Turns GSDML V2.0 device-description XML into filled GsdObject instances, extending the V1.0
 * builder it derives from. CreateGsdObject maps an element name to a Prepare method, which reads
 * the navigator into a Hashtable of attribute keys, and then calls Fill on a new object; names it
 * does not know go to the base builder. Each Prepare override registers its new keys, calls the
 * base to fill the older ones, and then reads the additions. Nested objects are built by calling
 * CreateGsdObject back, so one call can recurse through a whole element tree. A null result from
 * CreateGsdObject means preparation failed, and callers turn it into an exception naming the
 * enclosing element.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;

using PnConfigLib.Gsd.Interpreter.Common;

namespace PnConfigLib.Gsd.Interpreter
{
  /// <summary>
  /// Nearly every override keeps its base-class call, so keys from earlier schema versions are
  /// still present in the table; dropping that call would leave those keys unfilled for the
  /// object's Fill.
  /// </summary>
  internal class BuilderV0200 : BuilderV0100
  {
    /// <summary>
    /// constructor
    /// </summary>
    public BuilderV0200()
    {
      // Records V2.0 as the version this builder handles; PrepareInterfaceSubmodule later passes
      // SupportedGsdmlVersion to Help.GetCompatibilityInfo.
      SetSupportedGsdmlVersion("V2.0");
    }

    /// <summary>
    /// the specialised method to create an object by a given name of the object and a nav.
    /// The created object will be filled with all read data.
    /// </summary>
    /// <param name="name">the name of the object</param>
    /// <returns></returns>
    protected override object CreateGsdObject(string name, XPathNavigator nav)
    {
      // Each call gets a new table. The Prepare method adds its keys to it and Fill reads them, so
      // keys from separate objects never mix; Hashtable.Add throws ArgumentException if a key is
      // already present.
      Hashtable hash = new Hashtable();
      GsdObject gsdObj = null;

      // Only PreparationException is caught and turned into a null result. FormatException or
      // OverflowException from XmlConvert, CreationException, and any other exception type pass
      // through to the caller.
      try
      {
        // switch the names
        switch (name)
        {
          // for channel diagnostic
          case "BitDataItem":
            // The case labels are literal element names. A name that matches no label leaves
            // gsdObj null, and the else branch below hands the request to the base builder, inside
            // the same try.
            PrepareBitDataItem(nav, ref hash);
            gsdObj = new BitDataItem();
            break;
          // for F-parameters
          case "FParameterRecordData":
            PrepareFParameterRecordData(nav, ref hash);
            gsdObj = new IFParameterRecordData();
            break;
          // for subslot
          case "Subslot":
            PrepareSubslot(nav, ref hash);
            gsdObj = new Subslot();
            break;
          // interface submodule
          case "InterfaceSubmodule":
            PrepareInterfaceSubmodule(nav, ref hash);
            gsdObj = new InterfaceSubmodule();
            break;
          // port submodule
          case "PortSubmodule":
            PreparePortSubmodule(nav, ref hash);
            gsdObj = new PortSubmodule();
            break;
          // isochronemode
          case "IsochroneMode":
            PrepareIsochroneMode(nav, ref hash);
            gsdObj = new IsochroneMode();
            break;
          // rt_class3 timing properties
          case "RTClass3TimingProperties":
            PrepareRTClass3TimingProperties(nav, ref hash);
            gsdObj = new TimingProperties();
            break;
          // virtual submodules
          case "SubmodulePlugData":
            PrepareSubmodulePlugData(nav, ref hash);
            gsdObj = new ModulePlugData();
            break;
          // for extended channel diagnostic
          case "ExtendedChannelDiagnostic":
            PrepareExtendedChannelDiagnostic(nav, ref hash);
            gsdObj = new ChannelDiagnostic();
            break;
        }// switch

        // now fill the object with the prepared data
        if (gsdObj != null)
        {
          // Fill returns false when the table cannot populate the object; that becomes a
          // PreparationException, so the catch below maps it to null like any other preparation
          // failure.
          bool ret = gsdObj.Fill(hash);
          if (!ret)
            throw new PreparationException(name + " couldn't be filled with data!");
        }// if
        else
          return base.CreateGsdObject(name, nav);
      }// try
      catch (PreparationException)
      {
        // Drops a partly built object, so callers get null and can raise their own error naming
        // the element that failed.
        gsdObj = null;
      }

      return gsdObj;
    }



    #region accesspointstructureelement
    /// <summary>
    /// prepares the access point structure, that is given in the GSDML
    /// </summary>
    /// <param name="nav">object to prepare</param>
    /// <param name="hash">the created hashtable</param>
    protected override void PrepareAccessPointStructureElement(XPathNavigator nav, ref Hashtable hash)
    {
      // new
      hash.Add(ConstGSD.GSDAttribute_RequiredSchemaVersion, null);

      // The key is added before the base call and assigned after it, so the base fills its own
      // keys first. The final value is the attribute text, or V1.0 when the attribute is absent.
      base.PrepareAccessPointStructureElement(nav, ref hash);

      string str = nav.GetAttribute(ConstGSD.GSDAttribute_RequiredSchemaVersion, string.Empty);
      // GetAttribute returns an empty string for a missing attribute, which is replaced by V1.0
      // here.
      if (string.IsNullOrEmpty(str)) str = "V1.0";

      hash[ConstGSD.GSDAttribute_RequiredSchemaVersion] = str;
    }
    #endregion

    #region modulestructureelement
    /// <summary>
    /// prepares the module structure, that is given in the GSDML
    /// </summary>
    /// <param name="nav">object to prepare</param>
    /// <param name="hash">the created hashtable</param>
    protected override void PrepareModuleStructureElement(XPathNavigator nav, ref Hashtable hash)
    {
      // new
      hash.Add(ConstGSD.GSDAttribute_RequiredSchemaVersion, null);

      base.PrepareModuleStructureElement(nav, ref hash);

      string str = nav.GetAttribute(ConstGSD.GSDAttribute_RequiredSchemaVersion, string.Empty);
      // Same defaulting as for access point structure elements: an absent or empty
      // RequiredSchemaVersion becomes V1.0.
      if (string.IsNullOrEmpty(str)) str = "V1.0";

      hash[ConstGSD.GSDAttribute_RequiredSchemaVersion] = str;
    }
    #endregion

    #region deviceaccesspoint
    /// <summary>
    /// prepares the device access point, that is given in the GSDML
    /// </summary>
    /// <param name="nav">object to prepare</param>
    /// <param name="hash">the created hashtable</param>
    protected override void PrepareDeviceAccessPoint(XPathNavigator nav, ref Hashtable hash)
    {
      // new
      hash.Add(ConstGSD.GSDAttribute_RequiredSchemaVersion, null);
      // Seven keys are registered before the base call. Neither this method nor the base may Add
      // them a second time, because Hashtable.Add throws on a duplicate key.
      hash.Add(ConstGSD.GSDAttribute_IsMultipleWriteSupported, null);
      hash.Add(ConstGSD.GSDAttribute_IsIOXSRequired, null);
      hash.Add(ConstGSD.GSDAttribute_DeviceSpecificToolName, null);
      hash.Add(ConstGSD.GSDAttribute_DeviceSpecificToolDescription, null);
      hash.Add(ConstGSD.GSDAttribute_Subslots, null);
      hash.Add(ConstGSD.GSDAttribute_SystemDefinedSubmodules, null);

      // One iterator variable is reused for the tool element, the interface, port and subslot
      // items, and the virtual submodule items, in that order.
      XPathNodeIterator it = null;

      // first call the base, to get the basic data
      base.PrepareDeviceAccessPoint(nav, ref hash);

      // now get the additional data

      // here we have something new
      string str = nav.GetAttribute(ConstGSD.GSDAttribute_MultipleWriteSupported, string.Empty);
      // Help.GetBool receives the fallback used when the attribute text gives none:
      // MultipleWriteSupported falls back to false, while IOXS_Required, read just below, falls
      // back to true.
      hash[ConstGSD.GSDAttribute_IsMultipleWriteSupported] = Help.GetBool(str, false);

      str = nav.GetAttribute("IOXS_Required", string.Empty);
      hash[ConstGSD.GSDAttribute_IsIOXSRequired] = Help.GetBool(str, true);

      // get the required version
      str = nav.GetAttribute(ConstGSD.GSDAttribute_RequiredSchemaVersion, string.Empty);
      if (string.IsNullOrEmpty(str)) str = "V1.0";
      // Same V1.0 default for the schema version as in the structure elements above.
      hash[ConstGSD.GSDAttribute_RequiredSchemaVersion] = str;

      // Only the first DeviceSpecificTool child is read; any further ones are ignored.
      it = nav.SelectChildren(ConstGSD.GSDElement_DeviceSpecificTool, ConstGSD.GSDWWW);
      if (it.MoveNext())
      {
        str = it.Current.GetAttribute(ConstGSD.GSDAttribute_Name, string.Empty);
        // A tool element without a Name attribute throws PreparationException, which ends the
        // preparation of this access point.
        if (!string.IsNullOrEmpty(str))
        {
          hash[ConstGSD.GSDAttribute_DeviceSpecificToolName] = str;
        }
        else
          throw new PreparationException("Attribute '" + ConstGSD.GSDAttribute_Name + "' isn't available from the '" + ConstGSD.GSDElement_DeviceSpecificTool + "' element!");

        // The description is the text of the tool element, taken through GetText.
        hash[ConstGSD.GSDAttribute_DeviceSpecificToolDescription] = GetText(it.Current);
      }// if
      else
      {
        // Without a tool element, both tool fields are set to empty strings rather than left null.
        hash[ConstGSD.GSDAttribute_DeviceSpecificToolName] = string.Empty;
        hash[ConstGSD.GSDAttribute_DeviceSpecificToolDescription] = string.Empty;
      }// else

      // Only the first InterfaceSubmoduleItem found anywhere below the access point is built. It
      // goes first into the list that the port submodules join below, and the list's initial
      // capacity comes from the count of interface items.
      it = nav.SelectDescendants(ConstGSD.GSDElement_InterfaceSubmoduleItem, ConstGSD.GSDWWW, false);
      object gsdObject = null;
      ArrayList list = null;
      if (it.MoveNext())
      {
        list = new ArrayList(it.Count);
        gsdObject = CreateGsdObject(ConstGSD.GSDElement_InterfaceSubmodule, it.Current);
        // A null result means the interface submodule's preparation failed; that is reported as a
        // PreparationException for this access point.
        if (gsdObject == null)
          throw new PreparationException("Couldn't create " + ConstGSD.GSDElement_InterfaceSubmodule + "!");
        list.Add(gsdObject);
      }// if

      // Port submodules are appended after the interface submodule. Example: one interface item
      // and two port items give a list of three with the interface first. With neither kind
      // present, list stays null and the key below is set to null, not to an empty list.
      it = nav.SelectDescendants(ConstGSD.GSDElement_PortSubmoduleItem, ConstGSD.GSDWWW, false);
      while (it.MoveNext())
      {
        if (list == null)
          list = new ArrayList(it.Count);
        gsdObject = CreateGsdObject(ConstGSD.GSDElement_PortSubmodule, it.Current);
        if (gsdObject == null)
          throw new PreparationException("Couldn't create " + ConstGSD.GSDElement_PortSubmodule + "!");
        list.Add(gsdObject);
      }//while

      // Holds the interface and port submodules together, or null when the access point has
      // neither.
      hash[ConstGSD.GSDAttribute_SystemDefinedSubmodules] = list;



      // list is reset so that subslots get their own list; as with the ports, the key is null when
      // there are no SubslotItem descendants.
      it = nav.SelectDescendants(ConstGSD.GSDElement_SubslotItem, ConstGSD.GSDWWW, false);
      list = null;
      while (it.MoveNext())
      {
        if (list == null)
          list = new ArrayList(it.Count);
        gsdObject = CreateGsdObject(ConstGSD.GSDElement_Subslot, it.Current);
        if (gsdObject == null)
          throw new PreparationException("Couldn't create " + ConstGSD.GSDElement_Subslot + "!");
        list.Add(gsdObject);
      }//while

      hash[ConstGSD.GSDAttribute_Subslots] = list;

      // Virtual submodules are not built here. They are looked up in CStore.VirtualSubmodules by
      // their ID with whitespace collapsed, so an entry appears only if that store already holds
      // the ID. IDs that are not found are skipped without error. The list is created up front, so
      // the key becomes an empty list rather than null when nothing matches.
      it = nav.SelectDescendants(ConstGSD.GSDElement_VirtualSubmoduleItem, ConstGSD.GSDWWW, false);
      list = new ArrayList();
      while (it.MoveNext())
      {
        string key = Help.CollapseWhitespace(it.Current.GetAttribute(ConstGSD.GSDAttribute_ID, string.Empty));
        if (CStore.VirtualSubmodules.ContainsKey(key))
        {
          list.Add(CStore.VirtualSubmodules[key]);
        }
      }//while

      // Set through the indexer without an Add in this method; the indexer adds the key if it is
      // missing and replaces any earlier value.
      hash[ConstGSD.GSDAttribute_VirtualSubmodules] = list;
    }
    #endregion

    #region applicationrelations
    /// <summary>
    /// prepares the application relations data, that is given in the GSDML
    /// </summary>
    /// <param name="nav">object to prepare</param>
    /// <param name="hash">the created hashtable</param>
    protected override void PrepareApplicationRelations(XPathNavigator nav, ref Hashtable hash)
    {
      // new
      hash.Add(ConstGSD.GSDAttribute_ARBlockVersion, null);
      // The ten new keys are registered once here and assigned in exactly one of the two branches
      // below, so no key is left at its initial null.
      hash.Add(ConstGSD.GSDAttribute_IOCRBlockVersion, null);
      hash.Add(ConstGSD.GSDAttribute_AlarmCRBlockVersion, null);
      hash.Add(ConstGSD.GSDAttribute_SubmoduleDataBlockVersion, null);
      hash.Add(ConstGSD.GSDAttribute_TimingProperties, null);
      hash.Add(ConstGSD.GSDAttribute_RTClass3TimingProperties, null);
      hash.Add(ConstGSD.GSDAttribute_NumberOfAdditionalInputCR, null);
      hash.Add(ConstGSD.GSDAttribute_NumberOfAdditionalOutputCR, null);
      hash.Add(ConstGSD.GSDAttribute_NumberOfAdditionalMulticastProviderCR, null);
      hash.Add(ConstGSD.GSDAttribute_NumberOfMulticastConsumerCR, null);

      XPathNodeIterator it = null;

      // A null navigator stands for a missing ApplicationRelations element. Every field then takes
      // its default: block versions 1, CR counts 0, and both timing objects built from null so
      // that their own defaults apply.
      if (nav == null)
      {
        hash[ConstGSD.GSDAttribute_ARBlockVersion] = 1u;
        hash[ConstGSD.GSDAttribute_IOCRBlockVersion] = 1u;
        hash[ConstGSD.GSDAttribute_AlarmCRBlockVersion] = 1u;
        hash[ConstGSD.GSDAttribute_SubmoduleDataBlockVersion] = 1u;
        // Passing null makes the timing preparation take its default branch;
        // PrepareTimingProperties and PrepareRTClass3TimingProperties both have a branch for a
        // null navigator.
        hash[ConstGSD.GSDAttribute_TimingProperties] = CreateGsdObject(ConstGSD.GSDElement_TimingProperties, null);
        hash[ConstGSD.GSDAttribute_RTClass3TimingProperties] = CreateGsdObject(ConstGSD.GSDElement_RTClass3TimingProperties, null);
        hash[ConstGSD.GSDAttribute_NumberOfAdditionalInputCR] = 0u;
        hash[ConstGSD.GSDAttribute_NumberOfAdditionalOutputCR] = 0u;
        hash[ConstGSD.GSDAttribute_NumberOfAdditionalMulticastProviderCR] = 0u;
        hash[ConstGSD.GSDAttribute_NumberOfMulticastConsumerCR] = 0u;
      }// if
      else
      {
        // Each block version is 1 when the attribute is absent or empty. Otherwise
        // XmlConvert.ToUInt32 parses it and throws FormatException or OverflowException on text
        // that is not a 32-bit unsigned number, e.g. -1 or 4294967296.
        string str = nav.GetAttribute(ConstGSD.GSDAttribute_AR_BlockVersion, string.Empty);
        if (string.IsNullOrEmpty(str))
        {
          hash[ConstGSD.GSDAttribute_ARBlockVersion] = 1u;
        }// if
        else
        {
          hash[ConstGSD.GSDAttribute_ARBlockVersion] = XmlConvert.ToUInt32(str);
        }// else

        str = nav.GetAttribute(ConstGSD.GSDAttribute_IOCR_BlockVersion, string.Empty);
        if (string.IsNullOrEmpty(str))
        {
          hash[ConstGSD.GSDAttribute_IOCRBlockVersion] = 1u;
        }// if
        else
        {
          hash[ConstGSD.GSDAttribute_IOCRBlockVersion] = XmlConvert.ToUInt32(str);
        }// else

        str = nav.GetAttribute(ConstGSD.GSDAttribute_AlarmCR_BlockVersion, string.Empty);
        if (string.IsNullOrEmpty(str))
        {
          hash[ConstGSD.GSDAttribute_AlarmCRBlockVersion] = 1u;
        }// if
        else
        {
          hash[ConstGSD.GSDAttribute_AlarmCRBlockVersion] = XmlConvert.ToUInt32(str);
        }// else

        str = nav.GetAttribute(ConstGSD.GSDAttribute_SubmoduleDataBlockVersion, string.Empty);
        if (string.IsNullOrEmpty(str))
        {
          hash[ConstGSD.GSDAttribute_SubmoduleDataBlockVersion] = 1u;
        }// if
        else
        {
          hash[ConstGSD.GSDAttribute_SubmoduleDataBlockVersion] = XmlConvert.ToUInt32(str);
        }// else

        object timPro = null;
        // The first TimingProperties child is used. Without one, the object is built from defaults
        // by passing null. A null result from either path stops this method with a
        // PreparationException.
        it = nav.SelectChildren(ConstGSD.GSDElement_TimingProperties, ConstGSD.GSDWWW);
        if (it.MoveNext())
        {
          timPro = CreateGsdObject(ConstGSD.GSDElement_TimingProperties, it.Current);
        }// if
        else
          timPro = CreateGsdObject(ConstGSD.GSDElement_TimingProperties, null);
        if (timPro == null)
          throw new PreparationException("Couldn't create " + ConstGSD.GSDElement_TimingProperties + "!");
        hash[ConstGSD.GSDAttribute_TimingProperties] = timPro;



        // The RT class 3 timing child is selected by its literal element name. As with the general
        // timing properties, absence leads to an object built from defaults, and a null result
        // throws.
        it = nav.SelectChildren("RT_Class3TimingProperties", ConstGSD.GSDWWW);

        if (it.MoveNext())
        {
          timPro = CreateGsdObject(ConstGSD.GSDElement_RTClass3TimingProperties, it.Current);
        }// if
        else
          timPro = CreateGsdObject(ConstGSD.GSDElement_RTClass3TimingProperties, null);
        if (timPro == null)
          throw new PreparationException("Couldn't create RTClass3 TimingProperties!");
        hash[ConstGSD.GSDAttribute_RTClass3TimingProperties] = timPro;

        // The four communication relation counts default to 0 when absent or empty; present values
        // are parsed like the block versions and throw the same exceptions on bad text.
        str = nav.GetAttribute(ConstGSD.GSDAttribute_NumberOfAdditionalInputCR, string.Empty);
        if (string.IsNullOrEmpty(str))
        {
          hash[ConstGSD.GSDAttribute_NumberOfAdditionalInputCR] = 0u;
        }// if
        else
        {
          hash[ConstGSD.GSDAttribute_NumberOfAdditionalInputCR] = XmlConvert.ToUInt32(str);
        }// else

        str = nav.GetAttribute(ConstGSD.GSDAttribute_NumberOfAdditionalOutputCR, string.Empty);
        if (string.IsNullOrEmpty(str))
        {
          hash[ConstGSD.GSDAttribute_NumberOfAdditionalOutputCR] = 0u;
        }// if
        else
        {
          hash[ConstGSD.GSDAttribute_NumberOfAdditionalOutputCR] = XmlConvert.ToUInt32(str);
        }// else

        str = nav.GetAttribute(ConstGSD.GSDAttribute_NumberOfAdditionalMulticastProviderCR, string.Empty);
        if (string.IsNullOrEmpty(str))
        {
          hash[ConstGSD.GSDAttribute_NumberOfAdditionalMulticastProviderCR] = 0u;
        }// if
        else
          hash[ConstGSD.GSDAttribute_NumberOfAdditionalMulticastProviderCR] = XmlConvert.ToUInt32(str);

        str = nav.GetAttribute(ConstGSD.GSDAttribute_NumberOfMulticastConsumerCR, string.Empty);
        if (string.IsNullOrEmpty(str))
        {
          hash[ConstGSD.GSDAttribute_NumberOfMulticastConsumerCR] = 0u;
        }// if
        else
        {
          hash[ConstGSD.GSDAttribute_NumberOfMulticastConsumerCR] = XmlConvert.ToUInt32(str);
        }// else
      }// else
    }
    #endregion

    #region module
    /// <summary>
    /// prepares the module, that is given in the GSDML
    /// </summary>
    /// <param name="nav">object to prepare</param>
    /// <param name="hash">the created hashtable</param>
    protected override void PrepareModule(XPathNavigator nav, ref Hashtable hash)
    {
      // new
      hash.Add(ConstGSD.GSDAttribute_RequiredSchemaVersion, null);
      hash.Add(ConstGSD.GSDAttribute_SystemDefinedSubmodules, null);
      hash.Add(ConstGSD.GSDAttribute_Subslots, null);

      // The schema version gets the same V1.0 default as for the access point.
      XPathNodeIterator it = null;

      // first call the base, to get the basic data
      base.PrepareModule(nav, ref hash);

      string str = nav.GetAttribute(ConstGSD.GSDAttribute_RequiredSchemaVersion, string.Empty);
      if (string.IsNullOrEmpty(str)) str = "V1.0";

      hash[ConstGSD.GSDAttribute_RequiredSchemaVersion] = str;



      // Unlike the access point, a module collects only port submodules into the system-defined
      // list; there is no interface submodule step, so the list holds only ports or stays null.
      it = nav.SelectDescendants(ConstGSD.GSDElement_PortSubmoduleItem, ConstGSD.GSDWWW, false);
      object gsdObject = null;
      ArrayList list = null;

      while (it.MoveNext())
      {
        if (list == null)
          list = new ArrayList(it.Count);
        gsdObject = CreateGsdObject(ConstGSD.GSDElement_PortSubmodule, it.Current);
        if (gsdObject == null)
          throw new CreationException("Object '" + ConstGSD.GSDElement_PortSubmodule + "' couldn't be created!");
        list.Add(gsdObject);
      }//while

      hash[ConstGSD.GSDAttribute_SystemDefinedSubmodules] = list;



      // Reset so that subslots do not land in the port list; the key is null when there are no
      // SubslotItem descendants.
      list = null;
      it = nav.SelectDescendants(ConstGSD.GSDElement_SubslotItem, ConstGSD.GSDWWW, false);
      while (it.MoveNext())
      {
        if (list == null)
          list = new ArrayList(it.Count);
        gsdObject = CreateGsdObject(ConstGSD.GSDElement_Subslot, it.Current);
        if (gsdObject == null)
          throw new CreationException("Object '" + ConstGSD.GSDElement_Subslot + "' couldn't be created!");
        list.Add(gsdObject);
      }//while

      hash[ConstGSD.GSDAttribute_Subslots] = list;

      // Virtual submodules are resolved from CStore as for the access point: whitespace in the ID
      // is collapsed, unknown IDs are skipped, and the result is an empty list rather than null
      // when nothing matches.
      it = nav.SelectDescendants(ConstGSD.GSDElement_VirtualSubmoduleItem, ConstGSD.GSDWWW, false);
      list = new ArrayList();
      while (it.MoveNext())
      {
        string key = Help.CollapseWhitespace(it.Current.GetAttribute(ConstGSD.GSDAttribute_ID, string.Empty));
        if (CStore.VirtualSubmodules.ContainsKey(key))
        {
          list.Add(CStore.VirtualSubmodules[key]);
        }
      }

      hash[ConstGSD.GSDAttribute_VirtualSubmodules] = list;
    }
    #endregion

    #region dataitem
    /// <summary>
    /// prepares the data item, that is given in the GSDML
    /// </summary>
    /// <param name="nav">object to prepare</param>
    /// <param name="hash">the created hashtable</param>
    protected override void PrepareDataItem(XPathNavigator nav, ref Hashtable hash)
    {
      // new
      hash.Add(ConstGSD.GSDAttribute_BitDataItems, null);

      // The new key is added before the base call so that base keys and this key share the one
      // table.
      XPathNodeIterator it = null;

      // first call the base, to get the basic data
      base.PrepareDataItem(nav, ref hash);


      // Only direct BitDataItem children are read (SelectChildren), unlike the descendant searches
      // used elsewhere; the key stays null when there are none.
      it = nav.SelectChildren(ConstGSD.GSDElement_BitDataItem, ConstGSD.GSDWWW);
      object gsdObject = null;
      ArrayList list = null;
      while (it.MoveNext())
      {
        if (list == null)
          list = new ArrayList(it.Count);
        // Each child goes through CreateGsdObject's BitDataItem case, that is, PrepareBitDataItem
        // followed by Fill; a null result throws CreationException.
        gsdObject = CreateGsdObject(ConstGSD.GSDElement_BitDataItem, it.Current);
        if (gsdObject == null)
          throw new CreationException("Object '" + ConstGSD.GSDElement_BitDataItem + "' couldn't be created!");
        list.Add(gsdObject);
      }//while

      hash[ConstGSD.GSDAttribute_BitDataItems] = list;
    }
    #endregion

    #region virtualsubmodule
    /// <summary>
    /// prepares the virtual submodule, that is given in the GSDML
    /// </summary>
    /// <param name="nav">object to prepare</param>
    /// <param name="hash">the created hashtable</param>
    protected override void PrepareVirtualSubmodule(XPathNavigator nav, ref Hashtable hash)
    {
      // new
      hash.Add(ConstGSD.GSDAttribute_API, null);
      hash.Add(ConstGSD.GSDAttribute_IsIsochroneModeSupported, null);
      hash.Add(ConstGSD.GSDAttribute_IsochroneMode, null);
      hash.Add(ConstGSD.GSDAttribute_PlugData, null);
      hash.Add(ConstGSD.GSDAttribute_IsPROFIsafeSupported, null);
      hash.Add(ConstGSD.GSDAttribute_FParameterRecordData, null);

      // Six keys were registered above; each one is assigned below on every path, some of them to
      // null.
      XPathNodeIterator it = null;

      // first call the base, to get the basic data
      base.PrepareVirtualSubmodule(nav, ref hash);

      // API
      string str = nav.GetAttribute(ConstGSD.GSDAttribute_API, string.Empty);
      // API is 0 when the attribute is absent or empty; otherwise it is parsed as a 32-bit
      // unsigned value.
      if (!string.IsNullOrEmpty(str))
      {
        hash[ConstGSD.GSDAttribute_API] = XmlConvert.ToUInt32(str);
      }// if
      else
        hash[ConstGSD.GSDAttribute_API] = 0u;


      // IsochroneMode
      object obj = null;
      it = nav.SelectChildren(ConstGSD.GSDElement_IsochroneMode, ConstGSD.GSDWWW);
      // An IsochroneMode child alone sets IsIsochroneModeSupported to true. PrepareIsochroneMode
      // requires all six timing attributes, so a child missing one of them throws FormatException
      // from XmlConvert rather than returning null.
      if (it.MoveNext())
      {
        hash[ConstGSD.GSDAttribute_IsIsochroneModeSupported] = true;
        obj = CreateGsdObject(ConstGSD.GSDElement_IsochroneMode, it.Current);
        if (obj == null)
          throw new CreationException("Object '" + ConstGSD.GSDElement_IsochroneMode + "' couldn't be created!");
        hash[ConstGSD.GSDAttribute_IsochroneMode] = obj;
      }// if
      else
      {
        // Without the child the flag is false and the isochrone object is explicitly null.
        hash[ConstGSD.GSDAttribute_IsIsochroneModeSupported] = false;
        hash[ConstGSD.GSDAttribute_IsochroneMode] = null;
      }// else


      // F-Parameter
      obj = null;
      // The first F_ParameterRecordDataItem anywhere below the submodule is used; without one, obj
      // is still null when it is stored.
      it = nav.SelectDescendants("F_ParameterRecordDataItem", ConstGSD.GSDWWW, false);
      if (it.MoveNext())
      {
        // This reaches the FParameterRecordData case, whose preparation builds the fixed ten-byte
        // record with its Const entry and nine refs.
        obj = CreateGsdObject(ConstGSD.GSDAttribute_FParameterRecordData, it.Current);
        if (obj == null)
          throw new CreationException("Object '" + ConstGSD.GSDAttribute_FParameterRecordData + "' couldn't be created!");
      }//if

      hash[ConstGSD.GSDAttribute_FParameterRecordData] = obj;




      // PlugData
      obj = CreateGsdObject("SubmodulePlugData", nav);
      // Plug data is built from the submodule's own navigator, not from a child element, because
      // PrepareSubmodulePlugData reads the submodule's FixedInSubslots attribute. A null result
      // aborts with CreationException.
      if (obj == null)
        throw new CreationException("Object 'SubmodulePlugData' couldn't be created!");

      hash[ConstGSD.GSDAttribute_PlugData] = obj;

      // PROFIsafe supported
      str = nav.GetAttribute(ConstGSD.GSDAttribute_PROFIsafeSupported, string.Empty);
      // PROFIsafeSupported defaults to false when absent.
      hash[ConstGSD.GSDAttribute_IsPROFIsafeSupported] = Help.GetBool(str, false);
    }
    #endregion

    #region timingproperties
    /// <summary>
    /// prepares the timing properties, that is given in the GSDML
    /// </summary>
    /// <param name="nav">object to prepare</param>
    /// <param name="hash">the created hashtable</param>
    protected override void PrepareTimingProperties(XPathNavigator nav, ref Hashtable hash)
    {
      // add new ones
      hash.Add(ConstGSD.GSDAttribute_SendClock, null);
      // Both keys are added before any branch, so each path below only has to assign them.
      hash.Add(ConstGSD.GSDAttribute_ReductionRatio, null);

      // The navigator is null when no TimingProperties element exists; the non-null branch reads
      // attributes and then delegates reduction ratios.
      string str;

      // wenn der Knoten fehlt, dann kann man hier keine Daten finden
      // somit sind alle leer. In diesem Fall die Defaultwerte nehmen
      if (nav == null)
      {
        // SendClock
        str =  Attributes.DefaultSendClock.GetValue(0).ToString();
        // With no element, the first entry of the default SendClock array is turned into text and
        // passed, together with the whole default array, to ValueListHelper, which builds the
        // list.
        hash[ConstGSD.GSDAttribute_SendClock] = ValueListHelper.SeparateUnsignedValueList(str, Attributes.DefaultSendClock);

        str = Attributes.DefaultRTClass3ReductionRatio.GetValue(0).ToString();
        hash[ConstGSD.GSDAttribute_ReductionRatio] = ValueListHelper.SeparateUnsignedValueList(str, Attributes.DefaultReductionRatio);
      }// if
      else
      {
        // Sendclock
        str = nav.GetAttribute(ConstGSD.GSDAttribute_SendClock, string.Empty);
        // wenn das Attribut fehlt, dann kann man hier keine Daten finden
        // somit sind alle leer. In diesem Fall die Defaultwerte nehmen
        if (str.Length.Equals(0))
        {
          // An absent SendClock attribute takes the same default path as a missing element.
          str = Attributes.DefaultSendClock.GetValue(0).ToString();
          hash[ConstGSD.GSDAttribute_SendClock] = ValueListHelper.SeparateUnsignedValueList(str, Attributes.DefaultSendClock);
        }// if
        else
        {
          // A given SendClock list is parsed. Then, unless the upper-cased file name contains the
          // fixed marker string, 32 is inserted if it is missing and the list is sorted ascending.
          // Example: a parsed list 8, 16, 64 becomes 8, 16, 32, 64; 32, 64 stays unchanged; in a
          // file whose name has the marker, 8, 16, 64 stays as it is.
          List<System.UInt32> obj = ValueListHelper.SeparateUnsignedValueList(str);

          if (!Filename.ToUpperInvariant().Contains("#SIEMENS-PRECONF_"))
          {
            if (!obj.Contains(32u))
            {
              obj.Add(32u);
              obj.Sort();
            }
          }

          hash[ConstGSD.GSDAttribute_SendClock] = obj;
        }

        // Reduction ratios come from a separate virtual method that
        // PrepareRTClass3TimingProperties also calls. It is reached only when a navigator exists,
        // because it reads attributes from nav.
        PrepareTimingPropertiesReductionRatios(nav, ref hash);
      }
    }
    #endregion

    /// <summary>
    /// prepares the timing properties, that is given in the GSDML
    /// </summary>
    /// <param name="nav">object to prepare</param>
    /// <param name="hash">the created hashtable</param>
    protected virtual void PrepareTimingPropertiesReductionRatios(XPathNavigator nav, ref Hashtable hash)
    {
      string str;

      // Expects a non-null navigator. An absent ReductionRatio attribute gives an empty string,
      // which selects the default list built from the first entry and the whole default array;
      // otherwise the given text is parsed by ValueListHelper.
      str = nav.GetAttribute(ConstGSD.GSDAttribute_ReductionRatio, string.Empty);
      if (str.Length.Equals(0))
      {
        str = Attributes.DefaultReductionRatio.GetValue(0).ToString();
        hash[ConstGSD.GSDAttribute_ReductionRatio] = ValueListHelper.SeparateUnsignedValueList(str, Attributes.DefaultReductionRatio);
      }// if
      else
      {
        hash[ConstGSD.GSDAttribute_ReductionRatio] = ValueListHelper.SeparateUnsignedValueList(str);
      }// else
    }

    /// <summary>
    /// prepares the io data, that is given in the GSDML
    /// </summary>
    /// <param name="nav">object to prepare</param>
    /// <param name="hash">the created hashtable</param>
    protected override void PrepareIOData(XPathNavigator nav, ref Hashtable hash)
    {
      // add new
      hash.Add(ConstGSD.GSDAttribute_FIOStructureDescCRC, null);

      // first call the base, to get the basic data
      base.PrepareIOData(nav, ref hash);

      // F_IO_StructureDescCRC is optional; a present value must parse as a 32-bit unsigned number
      // or XmlConvert throws.
      string str = nav.GetAttribute(ConstGSD.GSDAttribute_F_IO_StructureDescCRC, string.Empty);

      if (string.IsNullOrEmpty(str))
      {
        hash[ConstGSD.GSDAttribute_FIOStructureDescCRC] = 0u;     // no error, only the default is to apply
      }// if
      else
      {
        hash[ConstGSD.GSDAttribute_FIOStructureDescCRC] = XmlConvert.ToUInt32(str);
      }// else
    }

    /// <summary>
    /// prepares the channel diagnostic, that is given in the GSDML
    /// </summary>
    /// <param name="nav">object to prepare</param>
    /// <param name="hash">the created hashtable</param>
    protected override void PrepareChannelDiagnostic(XPathNavigator nav, ref Hashtable hash)
    {
      // The key is added before the base call; it ends up null when there are no
      // ExtChannelDiagItem descendants.
      hash.Add(ConstGSD.GSDAttribute_ExtendedChannelDiagnostics, null);

      XPathNodeIterator it = null;

      // first call the base, to get the basic data
      base.PrepareChannelDiagnostic(nav, ref hash);


      // get ext. channel diags
      it = nav.SelectDescendants(ConstGSD.GSDElement_ExtChannelDiagItem, ConstGSD.GSDWWW, false);
      object gsdObject = null;
      ArrayList list = null;
      while (it.MoveNext())
      {
        if (list == null)
          list = new ArrayList(it.Count);
        // Each item is built through CreateGsdObject, which for this name prepares the error type,
        // name and help and fills a ChannelDiagnostic; a null result throws CreationException.
        gsdObject = CreateGsdObject(ConstGSD.GSDElement_ExtendedChannelDiagnostic, it.Current);
        if (gsdObject == null)
          throw new CreationException("Object '" + ConstGSD.GSDElement_ExtendedChannelDiagnostic + "' couldn't be created!");
        list.Add(gsdObject);
      }//while

      hash[ConstGSD.GSDAttribute_ExtendedChannelDiagnostics] = list;
    }

    /// <summary>
    /// prepares the BitDataItem, that is given in the GSDML
    /// </summary>
    /// <param name="nav">object to prepare</param>
    /// <param name="hash">the created hashtable</param>
    protected virtual void PrepareBitDataItem(XPathNavigator nav, ref Hashtable hash)
    {
      // The name is the element text, and the text ID comes from its TextId attribute.
      hash.Add(ConstGSD.GSDAttribute_Name, null);
      hash.Add(ConstGSD.GSDAttribute_NameTextID, null);
      hash.Add(ConstGSD.GSDAttribute_BitOffset, null);

      hash[ConstGSD.GSDAttribute_Name] = GetText(nav);
      hash[ConstGSD.GSDAttribute_NameTextID] = nav.GetAttribute(ConstGSD.GSDAttribute_TextId, string.Empty);


      // BitOffset is required. A missing attribute gives an empty string, XmlConvert.ToUInt32
      // throws FormatException, and CreateGsdObject does not catch that exception type.
      string str = nav.GetAttribute(ConstGSD.GSDAttribute_BitOffset, string.Empty);
      hash[ConstGSD.GSDAttribute_BitOffset] = XmlConvert.ToUInt32(str);
    }

    #region F-Parameter
    /// <summary>
    /// prepares the FParameterRecordData, that is given in the GSDML
    /// </summary>
    /// <param name="nav">object to prepare</param>
    /// <param name="hash">the created hashtable</param>
    protected virtual void PrepareFParameterRecordData(XPathNavigator nav, ref Hashtable hash)
    {
      // The eight keys of an F-parameter record. Consts and Refs are filled with generated objects
      // rather than read from the XML; only the CRC, Index and TransferSequence come straight from
      // attributes.
      hash.Add(ConstGSD.GSDAttribute_Index, null);
      hash.Add(ConstGSD.GSDAttribute_Length, null);
      hash.Add(ConstGSD.GSDAttribute_Name, null);
      hash.Add(ConstGSD.GSDAttribute_NameTextID, null);
      hash.Add(ConstGSD.GSDAttribute_Consts, null);
      hash.Add(ConstGSD.GSDAttribute_TransferSequence, null);
      hash.Add(ConstGSD.GSDAttribute_Refs, null);
      hash.Add(ConstGSD.GSDAttribute_FParamDescCRC, null);


      // get the checksum
      string str = nav.GetAttribute(ConstGSD.GSDAttribute_F_ParamDescCRC, string.Empty);
      // F_ParamDescCRC and Index are required: a missing attribute throws FormatException from
      // XmlConvert, which passes through CreateGsdObject.
      hash[ConstGSD.GSDAttribute_FParamDescCRC] = XmlConvert.ToUInt32(str);

      // get the index
      str = nav.GetAttribute(ConstGSD.GSDAttribute_Index, string.Empty);
      hash[ConstGSD.GSDAttribute_Index] = XmlConvert.ToUInt32(str);


      // get transfer sequence
      str = nav.GetAttribute(ConstGSD.GSDAttribute_TransferSequence, string.Empty);
      // TransferSequence is optional and defaults to 0.
      if (string.IsNullOrEmpty(str))
        hash[ConstGSD.GSDAttribute_TransferSequence] = 0u;
      else
        hash[ConstGSD.GSDAttribute_TransferSequence] = XmlConvert.ToUInt32(str);


      // create the consts and refs
      hash[ConstGSD.GSDAttribute_Length] = 10u;

      // The record is a fixed 10 bytes. The refs below occupy bits 1 to 5 of byte 0, bits 3 to 7
      // of byte 1, and 16-bit fields at byte offsets 2, 4, 6 and 8, the last one ending at byte 9.
      object obj = null;
      Hashtable tableDummy = null;

      // prepare the Const
      tableDummy = new Hashtable();
      tableDummy.Add(ConstGSD.GSDAttribute_ByteOffset, null);
      tableDummy.Add(ConstGSD.GSDAttribute_Values, null);

      ArrayList list1 = new ArrayList();

      // The single ConstData entry supplies the record's starting byte values; see
      // PrepareFParameterRecordDataCreateConst.
      obj = PrepareFParameterRecordDataCreateConst();
      list1.Add(obj);

      // hang in the list for the const
      hash[ConstGSD.GSDAttribute_Consts] = list1;


      // prepare the Refs
      tableDummy = new Hashtable();
      // One table is reused for all nine refs. Each Create method overwrites the shared keys
      // before calling RefData.Fill, so a key that a method did not set would keep the value left
      // by the previous ref. The order of the calls below sets the order of the Refs list.
      tableDummy.Add(ConstGSD.GSDAttribute_DataType, null);
      tableDummy.Add(ConstGSD.GSDAttribute_ByteOffset, null);
      tableDummy.Add(ConstGSD.GSDAttribute_BitOffset, null);
      tableDummy.Add(ConstGSD.GSDAttribute_BitLength, null);
      tableDummy.Add(ConstGSD.GSDAttribute_IsChangeable, null);
      tableDummy.Add(ConstGSD.GSDAttribute_IsVisible, null);
      tableDummy.Add(ConstGSD.GSDAttribute_Name, null);
      tableDummy.Add(ConstGSD.GSDAttribute_NameTextID, null);
      tableDummy.Add(ConstGSD.GSDAttribute_Help, null);
      tableDummy.Add(ConstGSD.GSDAttribute_ValueGsdID, null);
      tableDummy.Add(ConstGSD.GSDAttribute_DefaultValue, null);
      tableDummy.Add(ConstGSD.GSDAttribute_Values, null);
      tableDummy.Add(ConstGSD.GSDAttribute_ValueType, null);

      ArrayList list2 = new ArrayList();

      // first ref: F_Check_iPar
      obj = PrepareFParameterRecordDataCreateRefFCheckIPar(nav, ref tableDummy);
      // Each Create method builds and fills its RefData itself and throws PreparationException on
      // a failed Fill, so only non-null objects reach the list.
      list2.Add(obj);

      // second ref: F_SIL
      obj = PrepareFParameterRecordDataCreateRefFSil(nav, ref tableDummy);
      list2.Add(obj);

      // third ref: F_CRC_Length
      obj = PrepareFParameterRecordDataCreateRefFCrcLength(nav, ref tableDummy);
      list2.Add(obj);

      // fourth ref: F_Block_ID
      obj = PrepareFParameterRecordDataCreateRefFBlockID(nav, ref tableDummy);
      list2.Add(obj);

      // fifth ref: F_Par_Version
      obj = PrepareFParameterRecordDataCreateRefFParVersion(nav, ref tableDummy);
      list2.Add(obj);

      // sixth ref: F_Source_Add
      obj = PrepareFParameterRecordDataCreateRefFSourceAdd(nav, ref tableDummy);
      list2.Add(obj);

      // seventh ref: F_Dest_Add
      obj = PrepareFParameterRecordDataCreateRefFDestAdd(nav, ref tableDummy);
      list2.Add(obj);

      // eighth ref: F_WD_Time
      obj = PrepareFParameterRecordDataCreateRefFWdTime(nav, ref tableDummy);
      list2.Add(obj);

      // ninth ref: F_Par_CRC
      obj = PrepareFParameterRecordDataCreateRefFParCrc(nav, ref tableDummy);
      list2.Add(obj);

      hash[ConstGSD.GSDAttribute_Refs] = list2;
    }

    /// <summary>
    /// the method prepares ConstData for FParameterRecordData
    /// </summary>
    /// <returns>an objekt containing the prepared ConstData</returns>
    protected virtual object PrepareFParameterRecordDataCreateConst()
    {
      // Builds one ConstData that starts at byte offset 0 and holds ten fixed byte values,
      // matching the record length of 10 set by the caller; the values are stored as uints in an
      // ArrayList.
      Hashtable table = new Hashtable();
      table.Add(ConstGSD.GSDAttribute_ByteOffset, null);
      table.Add(ConstGSD.GSDAttribute_Values, null);

      // ByteOffset
      table[ConstGSD.GSDAttribute_ByteOffset] = 0u;

      // Values
      uint[] array = new uint[] 
        {0x08,0x40,0x00,0x01,0x00,0x01,0x00,0x96,0xBB,0x95};
      table[ConstGSD.GSDAttribute_Values] = new ArrayList(array);

      GsdObject obj = new ConstData();
      // A failed Fill throws PreparationException. Because this runs inside
      // PrepareFParameterRecordData, which CreateGsdObject calls in its try, the whole F-parameter
      // object then comes back null.
      bool ret = obj.Fill(table);
      if (!ret)
        throw new PreparationException("ConstData couldn't be filled with data!");

      return obj;
    }

    /// <summary>
    /// the method prepares RefData for F_Check_iPar
    /// </summary>
    /// <param name="nav">the nav of the DAP</param>
    /// <param name="hash">input hash, that is neccessary for the ref</param>
    /// <returns>an object containing the prepared RefData for F_Check_iPar</returns>
    protected virtual object PrepareFParameterRecordDataCreateRefFCheckIPar(XPathNavigator nav, ref Hashtable hash)
    {
      // first add the F_Check_iPar to the hash
      hash[ConstGSD.GSDAttribute_Name] = "F_Check_iPar";
      hash[ConstGSD.GSDAttribute_NameTextID] = "F_Check_iPar";
      hash[ConstGSD.GSDAttribute_DataType] = GSDI.DataTypes.GSDBit;
      // Bit 1 of byte 0, one bit wide. The enumeration has two fixed entries, 0 for NoCheck and 1
      // for Check, stored as byte values, unlike the ushort codes of the other enumerated refs.
      hash[ConstGSD.GSDAttribute_ByteOffset] = 0u;
      hash[ConstGSD.GSDAttribute_BitOffset] = 1u;
      hash[ConstGSD.GSDAttribute_BitLength] = 1u;
      hash[ConstGSD.GSDAttribute_Help] = string.Empty;
      hash[ConstGSD.GSDAttribute_ValueGsdID] = string.Empty;
      hash[ConstGSD.GSDAttribute_ValueType] = GSDI.ValueTypes.GSDConcrete;

      // now create the ValueItems
      Hashtable tableDummy = new Hashtable();
      tableDummy.Add(ConstGSD.GSDAttribute_Value, null);
      tableDummy.Add(ConstGSD.GSDAttribute_Text, null);
      tableDummy.Add(ConstGSD.GSDAttribute_TextID, null);

      ArrayList list = new ArrayList();

      // first ValueItem
      GsdObject obj1 = new ValueItem();
      tableDummy[ConstGSD.GSDAttribute_Value] = (byte)0x00;
      tableDummy[ConstGSD.GSDAttribute_Text] = "NoCheck";
      tableDummy[ConstGSD.GSDAttribute_TextID] = "NoCheck";
      bool ret = obj1.Fill(tableDummy);
      if (!ret)
        throw new PreparationException("ValueItem couldn't be filled with data!");
      list.Add(obj1);

      // second ValueItem
      obj1 = new ValueItem();
      tableDummy[ConstGSD.GSDAttribute_Value] = (byte)0x01;
      tableDummy[ConstGSD.GSDAttribute_Text] = "Check";
      tableDummy[ConstGSD.GSDAttribute_TextID] = "Check";
      ret = obj1.Fill(tableDummy);
      if (!ret)
        throw new PreparationException("ValueItem couldn't be filled with data!");
      list.Add(obj1);

      hash[ConstGSD.GSDAttribute_Values] = list;



      // fill the rest
      bool isChangeable = false;
      bool isVisible = false;
      byte defValue = 0x00;

      // Defaults without an F_Check_iPar child: not changeable, not visible, and default NoCheck
      // (0). A present child overrides each part; DefaultValue becomes 1 only for Check, compared
      // ignoring case, and any other text keeps 0.
      XPathNodeIterator iterator = nav.SelectChildren(ConstGSD.GSDElement_F_Check_iPar, ConstGSD.GSDWWW);

      if (iterator.MoveNext())
      {
        string str = iterator.Current.GetAttribute(ConstGSD.GSDAttribute_Changeable, string.Empty);
        isChangeable = Help.GetBool(str, isChangeable);

        str = iterator.Current.GetAttribute(ConstGSD.GSDAttribute_Visible, string.Empty);
        isVisible = Help.GetBool(str, isVisible);

        str = iterator.Current.GetAttribute(ConstGSD.GSDAttribute_DefaultValue, string.Empty);
        if (str.Equals("Check", StringComparison.InvariantCultureIgnoreCase))
          defValue = 0x01;
      }// if

      hash[ConstGSD.GSDAttribute_IsChangeable] = isChangeable;
      hash[ConstGSD.GSDAttribute_IsVisible] = isVisible;
      hash[ConstGSD.GSDAttribute_DefaultValue] = defValue;


      // All ref keys, including the value list, are now set in the shared table, so RefData.Fill
      // sees this ref's data only.
      obj1 = new RefData();
      ret = obj1.Fill(hash);
      if (!ret)
        throw new PreparationException("RefData couldn't be filled with data!");

      return obj1;
    }

    /// <summary>
    /// the method prepares RefData for F_SIL
    /// </summary>
    /// <param name="nav">the nav of the DAP</param>
    /// <param name="hash">input hash, that is neccessary for the ref</param>
    /// <returns>an object containing the prepared RefData for F_SIL</returns>
    protected virtual object PrepareFParameterRecordDataCreateRefFSil(XPathNavigator nav, ref Hashtable hash)
    {
      bool ret = true;

      // first add the F_SIL to the hash
      hash[ConstGSD.GSDAttribute_Name] = "F_SIL";
      hash[ConstGSD.GSDAttribute_NameTextID] = "F_SIL";
      // Bits 2 and 3 of byte 0. Codes: SIL1 is 0, SIL2 is 1, SIL3 is 2, NoSIL is 3.
      hash[ConstGSD.GSDAttribute_DataType] = GSDI.DataTypes.GSDBitArea;
      hash[ConstGSD.GSDAttribute_ByteOffset] = 0u;
      hash[ConstGSD.GSDAttribute_BitOffset] = 2u;
      hash[ConstGSD.GSDAttribute_BitLength] = 2u;
      hash[ConstGSD.GSDAttribute_Help] = string.Empty;
      hash[ConstGSD.GSDAttribute_ValueGsdID] = string.Empty;
      hash[ConstGSD.GSDAttribute_ValueType] = GSDI.ValueTypes.GSDConcrete;

      // fill the rest
      bool isChangeable = true;  
      bool isVisible = true;     
      ushort defValue = 0x02;     // SIL3
      string allowedV = string.Empty;

      // Without an F_SIL child the ref is changeable and visible, with default 2 and all four
      // choices. With one, DefaultValue is matched ignoring case; SIL3 or unrecognised text leaves
      // the default at 2.
      XPathNodeIterator iterator = nav.SelectChildren(ConstGSD.GSDElement_F_SIL, ConstGSD.GSDWWW);

      if (iterator.MoveNext())
      {
        string str = iterator.Current.GetAttribute(ConstGSD.GSDAttribute_Changeable, string.Empty);
        isChangeable = Help.GetBool(str, isChangeable);

        str = iterator.Current.GetAttribute(ConstGSD.GSDAttribute_Visible, string.Empty);
        isVisible = Help.GetBool(str, isVisible);

        str = iterator.Current.GetAttribute(ConstGSD.GSDAttribute_DefaultValue, string.Empty);
        if (str.Equals("SIL1", StringComparison.InvariantCultureIgnoreCase))
        {
          defValue = 0x00;
        }// if
        else if (str.Equals("SIL2", StringComparison.InvariantCultureIgnoreCase))
        {
          defValue = 0x01;
        }// else if
        else  if (str.Equals("NoSIL", StringComparison.InvariantCultureIgnoreCase))
        {
          defValue = 0x03;
        }// else if

        // AllowedValues is kept as raw text and is later tested by case-sensitive substring
        // search.
        str = iterator.Current.GetAttribute(ConstGSD.GSDAttribute_AllowedValues, string.Empty);
        allowedV = str;
      }// if

      hash[ConstGSD.GSDAttribute_IsChangeable] = isChangeable;
      hash[ConstGSD.GSDAttribute_IsVisible] = isVisible;
      hash[ConstGSD.GSDAttribute_DefaultValue] = defValue;



      // now create the ValueItems
      Hashtable tableDummy = new Hashtable();
      // Each choice is added when AllowedValues is empty or contains its name. Example: SIL2 SIL3
      // gives two items with values 1 and 2, while an empty or missing attribute gives all four,
      // in code order.
      tableDummy.Add(ConstGSD.GSDAttribute_Value, null);
      tableDummy.Add(ConstGSD.GSDAttribute_Text, null);
      tableDummy.Add(ConstGSD.GSDAttribute_TextID, null);

      ArrayList list = new ArrayList();
      GsdObject obj1 = null;

      // first ValueItem
      if (allowedV.Length.Equals(0) || !(allowedV.IndexOf("SIL1", StringComparison.Ordinal).Equals(-1)))
      {
        obj1 = new ValueItem();
        tableDummy[ConstGSD.GSDAttribute_Value] = (ushort)0x0000;
        tableDummy[ConstGSD.GSDAttribute_Text] = "SIL1";
        tableDummy[ConstGSD.GSDAttribute_TextID] = "SIL1";
        ret = obj1.Fill(tableDummy);
        if (!ret)
          throw new PreparationException("ValueItem couldn't be filled with data!");
        list.Add(obj1);
      }

      // second ValueItem
      if (allowedV.Length.Equals(0) || !(allowedV.IndexOf("SIL2", StringComparison.Ordinal).Equals(-1)))
      {
        obj1 = new ValueItem();
        tableDummy[ConstGSD.GSDAttribute_Value] = (ushort)0x0001;
        tableDummy[ConstGSD.GSDAttribute_Text] = "SIL2";
        tableDummy[ConstGSD.GSDAttribute_TextID] = "SIL2";
        ret = obj1.Fill(tableDummy);
        if (!ret)
          throw new PreparationException("ValueItem couldn't be filled with data!");
        list.Add(obj1);
      }

      if (allowedV.Length.Equals(0) || !(allowedV.IndexOf("SIL3", StringComparison.Ordinal).Equals(-1)))
      {
        obj1 = new ValueItem();
        tableDummy[ConstGSD.GSDAttribute_Value] = (ushort)0x0002;
        tableDummy[ConstGSD.GSDAttribute_Text] = "SIL3";
        tableDummy[ConstGSD.GSDAttribute_TextID] = "SIL3";
        ret = obj1.Fill(tableDummy);
        if (!ret)
          throw new PreparationException("ValueItem couldn't be filled with data!");
        list.Add(obj1);
      }


      // fourth ValueItem
      if (allowedV.Length.Equals(0) || !(allowedV.IndexOf("NoSIL", StringComparison.Ordinal).Equals(-1)))
      {
        obj1 = new ValueItem();
        tableDummy[ConstGSD.GSDAttribute_Value] = (ushort)0x0003;
        tableDummy[ConstGSD.GSDAttribute_Text] = "NoSIL";
        tableDummy[ConstGSD.GSDAttribute_TextID] = "NoSIL";
        ret = obj1.Fill(tableDummy);
        if (!ret)
          throw new PreparationException("ValueItem couldn't be filled with data!");
        list.Add(obj1);
      }

      hash[ConstGSD.GSDAttribute_Values] = list;

      obj1 = new RefData();
      ret = obj1.Fill(hash);
      if (!ret)
        throw new PreparationException("RefData couldn't be filled with data!");

      return obj1;
    }

    /// <summary>
    /// the method prepares RefData for F_CRC_Length
    /// </summary>
    /// <param name="nav">the nav of the DAP</param>
    /// <param name="hash">input hash, that is neccessary for the ref</param>
    /// <returns>an object containing the prepared RefData for F_CRC_Length</returns>
    protected virtual object PrepareFParameterRecordDataCreateRefFCrcLength(XPathNavigator nav, ref Hashtable hash)
    {
      bool ret = true;

      // first add the F_CRC_Length to the hash
      hash[ConstGSD.GSDAttribute_Name] = "F_CRC_Length";
      hash[ConstGSD.GSDAttribute_NameTextID] = "F_CRC_Length";
      // Bits 4 and 5 of byte 0. Codes: 3-Byte-CRC is 0, 2-Byte-CRC is 1, 4-Byte-CRC is 2.
      hash[ConstGSD.GSDAttribute_DataType] = GSDI.DataTypes.GSDBitArea;
      hash[ConstGSD.GSDAttribute_ByteOffset] = 0u;
      hash[ConstGSD.GSDAttribute_BitOffset] = 4u;
      hash[ConstGSD.GSDAttribute_BitLength] = 2u;
      hash[ConstGSD.GSDAttribute_Help] = string.Empty;
      hash[ConstGSD.GSDAttribute_ValueGsdID] = string.Empty;
      hash[ConstGSD.GSDAttribute_ValueType] = GSDI.ValueTypes.GSDConcrete;

      // fill the rest
      bool isChangeable = false;      
      bool isVisible = false;         
      ushort defValue = 0x00;         // 3-Byte-CRC
      string allowedV = string.Empty;

      // Without an F_CRC_Length child: not changeable, not visible, default 0. DefaultValue text
      // is matched ignoring case, and anything other than 2-Byte-CRC or 4-Byte-CRC keeps 0.
      XPathNodeIterator iterator = nav.SelectChildren(ConstGSD.GSDElement_F_CRC_Length, ConstGSD.GSDWWW);

      if (iterator.MoveNext())
      {
        string str = iterator.Current.GetAttribute(ConstGSD.GSDAttribute_Changeable, string.Empty);
        isChangeable = Help.GetBool(str, isChangeable);

        str = iterator.Current.GetAttribute(ConstGSD.GSDAttribute_Visible, string.Empty);
        isVisible = Help.GetBool(str, isVisible);

        str = iterator.Current.GetAttribute(ConstGSD.GSDAttribute_DefaultValue, string.Empty);
        if (str.Equals("2-Byte-CRC", StringComparison.InvariantCultureIgnoreCase))
        {
          defValue = 0x01;
        }// if
        else if (str.Equals("4-Byte-CRC", StringComparison.InvariantCultureIgnoreCase))
        {
          defValue = 0x02;
        }// else if

        str = iterator.Current.GetAttribute(ConstGSD.GSDAttribute_AllowedValues, string.Empty);
        allowedV = str;
      }// if

      hash[ConstGSD.GSDAttribute_IsChangeable] = isChangeable;
      hash[ConstGSD.GSDAttribute_IsVisible] = isVisible;
      hash[ConstGSD.GSDAttribute_DefaultValue] = defValue;



      // now create the ValueItems
      Hashtable tableDummy = new Hashtable();
      // 3-Byte-CRC is offered when AllowedValues is empty or names it, but 2-Byte-CRC and
      // 4-Byte-CRC are offered only when named. Example: no F_CRC_Length child gives one item,
      // 3-Byte-CRC; AllowedValues 3-Byte-CRC 4-Byte-CRC gives values 0 and 2.
      tableDummy.Add(ConstGSD.GSDAttribute_Value, null);
      tableDummy.Add(ConstGSD.GSDAttribute_Text, null);
      tableDummy.Add(ConstGSD.GSDAttribute_TextID, null);

      ArrayList list = new ArrayList();
      GsdObject obj1 = null;

      // first ValueItem
      if (allowedV.Length.Equals(0) || !(allowedV.IndexOf("3-Byte-CRC", StringComparison.Ordinal).Equals(-1)))
      {
        obj1 = new ValueItem();
        tableDummy[ConstGSD.GSDAttribute_Value] = (ushort)0x0000;
        tableDummy[ConstGSD.GSDAttribute_Text] = "3-Byte-CRC";
        tableDummy[ConstGSD.GSDAttribute_TextID] = "3-Byte-CRC";
        ret = obj1.Fill(tableDummy);
        if (!ret)
          throw new PreparationException("ValueItem couldn't be filled with data!");
        list.Add(obj1);
      }

      // second ValueItem
      if (!(allowedV.IndexOf("2-Byte-CRC", StringComparison.Ordinal).Equals(-1)))
      {
        obj1 = new ValueItem();
        tableDummy[ConstGSD.GSDAttribute_Value] = (ushort)0x0001;
        tableDummy[ConstGSD.GSDAttribute_Text] = "2-Byte-CRC";
        tableDummy[ConstGSD.GSDAttribute_TextID] = "2-Byte-CRC";
        ret = obj1.Fill(tableDummy);
        if (!ret)
          throw new PreparationException("ValueItem couldn't be filled with data!");
        list.Add(obj1);
      }

      if (!(allowedV.IndexOf("4-Byte-CRC", StringComparison.Ordinal).Equals(-1)))
      {
        obj1 = new ValueItem();
        tableDummy[ConstGSD.GSDAttribute_Value] = (ushort)0x0002;
        tableDummy[ConstGSD.GSDAttribute_Text] = "4-Byte-CRC";
        tableDummy[ConstGSD.GSDAttribute_TextID] = "4-Byte-CRC";
        ret = obj1.Fill(tableDummy);
        if (!ret)
          throw new PreparationException("ValueItem couldn't be filled with data!");
        list.Add(obj1);
      }

      hash[ConstGSD.GSDAttribute_Values] = list;

      obj1 = new RefData();
      ret = obj1.Fill(hash);
      if (!ret)
        throw new PreparationException("RefData couldn't be filled with data!");

      return obj1;
    }

    /// <summary>
    /// the method prepares RefData for F_Block_ID
    /// </summary>
    /// <param name="nav">the nav of the DAP</param>
    /// <param name="hash">input hash, that is neccessary for the ref</param>
    /// <returns>an object containing the prepared RefData for F_Block_ID</returns>
    protected virtual object PrepareFParameterRecordDataCreateRefFBlockID(XPathNavigator nav, ref Hashtable hash)
    {
      bool ret = true;
      // The allowed range used when the F_Block_ID child gives none.
      string allowedV = "0..7";

      // first add the F_Block_ID to the hash
      hash[ConstGSD.GSDAttribute_Name] = "F_Block_ID";
      hash[ConstGSD.GSDAttribute_NameTextID] = "F_Block_ID";
      // Bits 3 to 5 of byte 1. The value type is area, so the choices are min-max ranges stored as
      // AreaItem objects rather than named values.
      hash[ConstGSD.GSDAttribute_DataType] = GSDI.DataTypes.GSDBitArea;
      hash[ConstGSD.GSDAttribute_ByteOffset] = 1u;
      hash[ConstGSD.GSDAttribute_BitOffset] = 3u;
      hash[ConstGSD.GSDAttribute_BitLength] = 3u;
      hash[ConstGSD.GSDAttribute_Help] = string.Empty;
      hash[ConstGSD.GSDAttribute_ValueGsdID] = string.Empty;
      hash[ConstGSD.GSDAttribute_ValueType] = GSDI.ValueTypes.GSDArea;

      // fill the rest
      bool isChangeable = true;
      bool isVisible = true;
      ushort defValue = 0;

      // The child is looked up by its literal name. Each attribute overrides its default only when
      // non-empty: DefaultValue is parsed as a 16-bit unsigned value, AllowedValues replaces 0..7,
      // and Visible and Changeable fall back to true.
      XPathNodeIterator iterator = nav.SelectChildren("F_Block_ID", ConstGSD.GSDWWW);

      if (iterator.MoveNext())
      {
        string str = iterator.Current.GetAttribute(ConstGSD.GSDAttribute_DefaultValue, string.Empty);
        if (str.Length > 0)
        {
          defValue = XmlConvert.ToUInt16(str);
        }// if

        str = iterator.Current.GetAttribute(ConstGSD.GSDAttribute_AllowedValues, string.Empty);
        if (str.Length != 0)
          allowedV = str;

        str = iterator.Current.GetAttribute(ConstGSD.GSDAttribute_Visible, string.Empty);
        if (str.Length != 0)
          isVisible = Help.GetBool(str, true);

        str = iterator.Current.GetAttribute(ConstGSD.GSDAttribute_Changeable, string.Empty);
        if (str.Length != 0)
          isChangeable = Help.GetBool(str, true);

      }// if

      hash[ConstGSD.GSDAttribute_IsChangeable] = isChangeable;
      hash[ConstGSD.GSDAttribute_IsVisible] = isVisible;
      hash[ConstGSD.GSDAttribute_DefaultValue] = defValue;



      // now create the ValueItems
      ArrayList list = new ArrayList();
      Hashtable tableDummy = new Hashtable();
      tableDummy.Add(ConstGSD.GSDAttribute_MinValue, null);
      tableDummy.Add(ConstGSD.GSDAttribute_MaxValue, null);

      GsdObject obj1 = null;
      // split the ranges
      ArrayList arrList = new ArrayList(allowedV.Split(" ".ToCharArray()));
      // AllowedValues is split on single spaces, and each token is either min..max or a single
      // value used as both ends. Example: 0..3 5 gives the AreaItems 0-3 and 5-5. Two adjacent
      // spaces give an empty token, which XmlConvert.ToUInt16 rejects with FormatException; here
      // that exception is not wrapped in PreparationException, unlike in the address and watchdog
      // refs.
      foreach (string item in arrList)
      {
        string resultMin = string.Empty;
        string resultMax = string.Empty;
        // Only the first '..' splits the token; everything after it is taken as the max text.
        int resultPos = item.IndexOf("..", StringComparison.Ordinal);
        if (!resultPos.Equals(-1))
        {
          resultMin = item.Substring(0, resultPos);
          resultMax = item.Substring(resultPos + 2);
        }// if
        else
        {
          resultMin = item;
          resultMax = item;
        }// else


        // get min and max
        ushort min = XmlConvert.ToUInt16(resultMin);
        ushort max = XmlConvert.ToUInt16(resultMax);

        // fill the table
        tableDummy[ConstGSD.GSDAttribute_MinValue] = min;
        tableDummy[ConstGSD.GSDAttribute_MaxValue] = max;

        obj1 = new AreaItem();
        ret = obj1.Fill(tableDummy);
        if (!ret)
          throw new PreparationException("ValueItem couldn't be filled with data!");
        list.Add(obj1);
      }// foreach

      hash[ConstGSD.GSDAttribute_Values] = list;

      obj1 = new RefData();
      ret = obj1.Fill(hash);
      if (!ret)
        throw new PreparationException("RefData couldn't be filled with data!");

      return obj1;
    }

    /// <summary>
    /// the method prepares RefData for F_Par_Version
    /// </summary>
    /// <param name="nav">the nav of the DAP</param>
    /// <param name="hash">input hash, that is neccessary for the ref</param>
    /// <returns>an object containing the prepared RefData for F_Par_Version</returns>
    protected virtual object PrepareFParameterRecordDataCreateRefFParVersion(XPathNavigator nav, ref Hashtable hash)
    {
      bool ret = true;

      // Bits 6 and 7 of byte 1, fixed entirely: not changeable, visible, default 1, and a single
      // allowed range of 1..1; the navigator is not read.
      hash[ConstGSD.GSDAttribute_Name] = "F_Par_Version";
      hash[ConstGSD.GSDAttribute_NameTextID] = "F_Par_Version";
      hash[ConstGSD.GSDAttribute_DataType] = GSDI.DataTypes.GSDBitArea;
      hash[ConstGSD.GSDAttribute_ByteOffset] = 1u;
      hash[ConstGSD.GSDAttribute_BitOffset] = 6u;
      hash[ConstGSD.GSDAttribute_BitLength] = 2u;
      hash[ConstGSD.GSDAttribute_Help] = string.Empty;
      hash[ConstGSD.GSDAttribute_ValueGsdID] = string.Empty;
      hash[ConstGSD.GSDAttribute_ValueType] = GSDI.ValueTypes.GSDArea;
      hash[ConstGSD.GSDAttribute_IsChangeable] = false;
      hash[ConstGSD.GSDAttribute_IsVisible] = true;
      hash[ConstGSD.GSDAttribute_DefaultValue] = (ushort)0x01;



      // now create the ValueItems
      Hashtable tableDummy = new Hashtable();
      tableDummy.Add(ConstGSD.GSDAttribute_MinValue, null);
      tableDummy.Add(ConstGSD.GSDAttribute_MaxValue, null);

      ArrayList list = new ArrayList();
      GsdObject obj = null;

      obj = new AreaItem();
      tableDummy[ConstGSD.GSDAttribute_MinValue] = (ushort)1;
      tableDummy[ConstGSD.GSDAttribute_MaxValue] = (ushort)1;
      ret = obj.Fill(tableDummy);
      if (!ret)
        throw new PreparationException("ValueItem couldn't be filled with data!");
      list.Add(obj);


      hash[ConstGSD.GSDAttribute_Values] = list;

      obj = new RefData();
      ret = obj.Fill(hash);
      if (!ret)
        throw new PreparationException("RefData couldn't be filled with data!");

      return obj;
    }


    /// <summary>
    /// the method prepares RefData for F_Source_Add
    /// </summary>
    /// <param name="nav">the nav of the DAP</param>
    /// <param name="hash">input hash, that is neccessary for the ref</param>
    /// <returns>an object containing the prepared RefData for F_Source_Add</returns>
    protected virtual object PrepareFParameterRecordDataCreateRefFSourceAdd(XPathNavigator nav, ref Hashtable hash)
    {
      bool ret = true;

      // The try turns FormatException and OverflowException from parsing AllowedValues or
      // DefaultValue into PreparationException, so a bad value makes CreateGsdObject return null
      // for the F-parameter record instead of letting the exception through.
      try
      {

        // first add the F_Source_Add to the hash
        hash[ConstGSD.GSDAttribute_Name] = "F_Source_Add";
        hash[ConstGSD.GSDAttribute_NameTextID] = "F_Source_Add";
        // A 16-bit field at bytes 2 and 3, with default 1 and range 1..65534 unless the
        // F_Source_Add child supplies others.
        hash[ConstGSD.GSDAttribute_DataType] = GSDI.DataTypes.GSDUnsigned16;
        hash[ConstGSD.GSDAttribute_ByteOffset] = 2u;
        hash[ConstGSD.GSDAttribute_BitOffset] = 0u;
        hash[ConstGSD.GSDAttribute_BitLength] = 16u;
        hash[ConstGSD.GSDAttribute_Help] = string.Empty;
        hash[ConstGSD.GSDAttribute_ValueGsdID] = string.Empty;
        hash[ConstGSD.GSDAttribute_ValueType] = GSDI.ValueTypes.GSDArea;
        hash[ConstGSD.GSDAttribute_IsChangeable] = true;
        hash[ConstGSD.GSDAttribute_IsVisible] = true;

        // fill the rest
        ArrayList list = new ArrayList();
        Hashtable tableDummy = new Hashtable();
        tableDummy.Add(ConstGSD.GSDAttribute_MinValue, null);
        tableDummy.Add(ConstGSD.GSDAttribute_MaxValue, null);

        uint defValue = 0x00000001;
        string allowedV = "1..65534";

        XPathNodeIterator iterator = nav.SelectChildren(ConstGSD.GSDElement_F_Source_Add, ConstGSD.GSDWWW);

        if (iterator.MoveNext())
        {
          string str = iterator.Current.GetAttribute(ConstGSD.GSDAttribute_AllowedValues, string.Empty);
          if (str.Length != 0)
            allowedV = str;

          str = iterator.Current.GetAttribute(ConstGSD.GSDAttribute_DefaultValue, string.Empty);
          // DefaultValue is parsed as 16-bit, so 65536 overflows and is wrapped below; the parsed
          // value is stored widened to uint.
          if (str.Length != 0)
            defValue = XmlConvert.ToUInt16(str);

        }// if

        hash[ConstGSD.GSDAttribute_DefaultValue] = defValue;

        GsdObject obj = null;
        // split the ranges
        ArrayList arrList = new ArrayList(allowedV.Split(" ".ToCharArray()));
        // Same range parsing as F_Block_ID: space-separated tokens, each min..max or one value.
        // Example: 1..100 1000 gives 1-100 and 1000-1000.
        foreach (string item in arrList)
        {
          string resultMin = string.Empty;
          string resultMax = string.Empty;
          int resultPos = item.IndexOf("..", StringComparison.Ordinal);
          if (!resultPos.Equals(-1))
          {
            resultMin = item.Substring(0, resultPos);
            resultMax = item.Substring(resultPos + 2);
          }// if
          else
          {
            resultMin = item;
            resultMax = item;
          }// else


          // get min and max
          ushort min = XmlConvert.ToUInt16(resultMin);
          ushort max = XmlConvert.ToUInt16(resultMax);

          // fill the table
          tableDummy[ConstGSD.GSDAttribute_MinValue] = min;
          tableDummy[ConstGSD.GSDAttribute_MaxValue] = max;

          obj = new AreaItem();
          ret = obj.Fill(tableDummy);
          if (!ret)
            throw new PreparationException("ValueItem couldn't be filled with data!");
          list.Add(obj);
        }// foreach

        hash[ConstGSD.GSDAttribute_Values] = list;

        obj = new RefData();
        ret = obj.Fill(hash);
        if (!ret)
          throw new PreparationException("RefData couldn't be filled with data!");

        return obj;
      }// try 
      catch (FormatException exx)
      {
        throw new PreparationException("Couldn't prepare FParameterRecordData - Ref (" + ConstGSD.GSDAttribute_F_Source_Add + ")!", exx);
      }// catch
      catch (OverflowException exx)
      {
        throw new PreparationException("Couldn't prepare FParameterRecordData - Ref (" + ConstGSD.GSDAttribute_F_Source_Add + ")!", exx);
      }// catch
    }

    /// <summary>
    /// the method prepares RefData for F_Dest_Add
    /// </summary>
    /// <param name="nav">the nav of the DAP</param>
    /// <param name="hash">input hash, that is neccessary for the ref</param>
    /// <returns>an object containing the prepared RefData for F_Dest_Add</returns>
    protected virtual object PrepareFParameterRecordDataCreateRefFDestAdd(XPathNavigator nav, ref Hashtable hash)
    {
      bool ret = true;

      try
      {

        // first add the F_Dest_Add to the hash
        hash[ConstGSD.GSDAttribute_Name] = "F_Dest_Add";
        hash[ConstGSD.GSDAttribute_NameTextID] = "F_Dest_Add";
        // A 16-bit field at bytes 4 and 5, with the same rules as F_Source_Add: default 1, range
        // 1..65534, and parse errors wrapped in PreparationException.
        hash[ConstGSD.GSDAttribute_DataType] = GSDI.DataTypes.GSDUnsigned16;
        hash[ConstGSD.GSDAttribute_ByteOffset] = 4u;
        hash[ConstGSD.GSDAttribute_BitOffset] = 0u;
        hash[ConstGSD.GSDAttribute_BitLength] = 16u;
        hash[ConstGSD.GSDAttribute_Help] = string.Empty;
        hash[ConstGSD.GSDAttribute_ValueGsdID] = string.Empty;
        hash[ConstGSD.GSDAttribute_ValueType] = GSDI.ValueTypes.GSDArea;
        hash[ConstGSD.GSDAttribute_IsChangeable] = true;
        hash[ConstGSD.GSDAttribute_IsVisible] = true;
        // This value is replaced below by defValue after the child element is read; the later
        // assignment stores a uint.
        hash[ConstGSD.GSDAttribute_DefaultValue] = (ushort)0x01;

        // fill the rest
        ArrayList list = new ArrayList();
        Hashtable tableDummy = new Hashtable();
        tableDummy.Add(ConstGSD.GSDAttribute_MinValue, null);
        tableDummy.Add(ConstGSD.GSDAttribute_MaxValue, null);

        string allowedV = "1..65534";
        uint defValue = 1;

        XPathNodeIterator iterator = nav.SelectChildren(ConstGSD.GSDElement_F_Dest_Add, ConstGSD.GSDWWW);

        if (iterator.MoveNext())
        {
          string str = iterator.Current.GetAttribute(ConstGSD.GSDAttribute_AllowedValues, string.Empty);
          if (str.Length != 0)
            allowedV = str;

          str = iterator.Current.GetAttribute(ConstGSD.GSDAttribute_DefaultValue, string.Empty);
          if (str.Length != 0)
            defValue = XmlConvert.ToUInt16(str);

        }// if

        hash[ConstGSD.GSDAttribute_DefaultValue] = defValue;

        GsdObject obj = null;
        // split the ranges
        ArrayList arrList = new ArrayList(allowedV.Split(" ".ToCharArray()));
        // Each range token becomes one AreaItem, in the order given.
        foreach (string item in arrList)
        {
          string resultMin = string.Empty;
          string resultMax = string.Empty;
          int resultPos = item.IndexOf("..", StringComparison.Ordinal);
          if (!resultPos.Equals(-1))
          {
            resultMin = item.Substring(0, resultPos);
            resultMax = item.Substring(resultPos + 2);
          }// if
          else
          {
            resultMin = item;
            resultMax = item;
          }// else


          // get min and max
          ushort min = XmlConvert.ToUInt16(resultMin);
          ushort max = XmlConvert.ToUInt16(resultMax);

          // fill the table
          tableDummy[ConstGSD.GSDAttribute_MinValue] = min;
          tableDummy[ConstGSD.GSDAttribute_MaxValue] = max;

          obj = new AreaItem();
          ret = obj.Fill(tableDummy);
          if (!ret)
            throw new PreparationException("ValueItem couldn't be filled with data!");
          list.Add(obj);
        }// foreach

        hash[ConstGSD.GSDAttribute_Values] = list;

        obj = new RefData();
        ret = obj.Fill(hash);
        if (!ret)
          throw new PreparationException("RefData couldn't be filled with data!");

        return obj;

      }// try
      catch (FormatException exx)
      {
        throw new PreparationException("Couldn't prepare FParameterRecordData - Ref (" + ConstGSD.GSDAttribute_F_Dest_Add + ")!", exx);
      }// catch
      catch (OverflowException exx)
      {
        throw new PreparationException("Couldn't prepare FParameterRecordData - Ref (" + ConstGSD.GSDAttribute_F_Dest_Add + ")!", exx);
      }// catch
    }

    /// <summary>
    /// the method prepares RefData for F_WD_Time
    /// </summary>
    /// <param name="nav">the nav of the DAP</param>
    /// <param name="hash">input hash, that is neccessary for the ref</param>
    /// <returns>an object containing the prepared RefData for F_WD_Time</returns>
    protected virtual object PrepareFParameterRecordDataCreateRefFWdTime(XPathNavigator nav, ref Hashtable hash)
    {
      bool ret = true;

      try
      {

          // first add the F_WD_Time to the hash
          hash[ConstGSD.GSDAttribute_Name] = "F_WD_Time";
          hash[ConstGSD.GSDAttribute_NameTextID] = "F_WD_Time";
          // A 16-bit field at bytes 6 and 7. The defaults are 150 and the range 1..65535,
          // overridden by non-empty attributes of the F_WD_Time child.
          hash[ConstGSD.GSDAttribute_DataType] = GSDI.DataTypes.GSDUnsigned16;
          hash[ConstGSD.GSDAttribute_ByteOffset] = 6u;
          hash[ConstGSD.GSDAttribute_BitOffset] = 0u;
          hash[ConstGSD.GSDAttribute_BitLength] = 16u;
          hash[ConstGSD.GSDAttribute_Help] = string.Empty;
          hash[ConstGSD.GSDAttribute_ValueGsdID] = string.Empty;
          hash[ConstGSD.GSDAttribute_ValueType] = GSDI.ValueTypes.GSDArea;
          hash[ConstGSD.GSDAttribute_IsChangeable] = true;
          hash[ConstGSD.GSDAttribute_IsVisible] = true;

          // fill the rest
          ArrayList list = new ArrayList();
          Hashtable tableDummy = new Hashtable();
          tableDummy.Add(ConstGSD.GSDAttribute_MinValue, null);
          tableDummy.Add(ConstGSD.GSDAttribute_MaxValue, null);

          string allowedV = "1..65535";
          ushort defValue = 150;

          XPathNodeIterator iterator = nav.SelectChildren(ConstGSD.GSDElement_F_WD_Time, ConstGSD.GSDWWW);

          if (iterator.MoveNext())
          {
            string str = iterator.Current.GetAttribute(ConstGSD.GSDAttribute_AllowedValues, string.Empty);
            if (str.Length != 0)
              allowedV = str;

            str = iterator.Current.GetAttribute(ConstGSD.GSDAttribute_DefaultValue, string.Empty);
            if (str.Length != 0)
              defValue = XmlConvert.ToUInt16(str);

          }// if

          hash[ConstGSD.GSDAttribute_DefaultValue] = defValue;

          GsdObject obj = null;
          // split the ranges
          ArrayList arrList = new ArrayList(allowedV.Split(" ".ToCharArray()));
          // Same token rules as the other range refs; parse failures are wrapped in
          // PreparationException by the catch blocks.
          foreach (string item in arrList)
          {
            string resultMin = string.Empty;
            string resultMax = string.Empty;
            int resultPos = item.IndexOf("..", StringComparison.Ordinal);
            if (!resultPos.Equals(-1))
            {
              resultMin = item.Substring(0, resultPos);
              resultMax = item.Substring(resultPos + 2);
            }// if
            else
            {
              resultMin = item;
              resultMax = item;
            }// else


            // get min and max
            ushort min = XmlConvert.ToUInt16(resultMin);
            ushort max = XmlConvert.ToUInt16(resultMax);

            // fill the table
            tableDummy[ConstGSD.GSDAttribute_MinValue] = min;
            tableDummy[ConstGSD.GSDAttribute_MaxValue] = max;

            obj = new AreaItem();
            ret = obj.Fill(tableDummy);
            if (!ret)
              throw new PreparationException("ValueItem couldn't be filled with data!");
            list.Add(obj);
          }// foreach

          hash[ConstGSD.GSDAttribute_Values] = list;

          obj = new RefData();
          ret = obj.Fill(hash);
          if (!ret)
            throw new PreparationException("RefData couldn't be filled with data!");

          return obj;

        }// try 
        catch (FormatException exx)
        {
          throw new PreparationException("Couldn't prepare FParameterRecordData - Ref (" + ConstGSD.GSDAttribute_F_WD_Time + ")!", exx);
        }// catch
        catch (OverflowException exx)
        {
          throw new PreparationException("Couldn't prepare FParameterRecordData - Ref (" + ConstGSD.GSDAttribute_F_WD_Time + ")!", exx);
        }// catch
    }

    /// <summary>
    /// the method prepares RefData for F_Par_CRC
    /// </summary>
    /// <param name="nav">the nav of the DAP</param>
    /// <param name="hash">input hash, that is neccessary for the ref</param>
    /// <returns>an object containing the prepared RefData for F_Par_CRC</returns>
    protected virtual object PrepareFParameterRecordDataCreateRefFParCrc(XPathNavigator nav, ref Hashtable hash)
    {
      bool ret = true;

      // first add the F_Par_CRC to the hash
      hash[ConstGSD.GSDAttribute_Name] = "F_Par_CRC";
      hash[ConstGSD.GSDAttribute_NameTextID] = "F_Par_CRC";
      // A 16-bit field at bytes 8 and 9. Only DefaultValue is read from the XML; the allowed range
      // is always the full 0..65535.
      hash[ConstGSD.GSDAttribute_DataType] = GSDI.DataTypes.GSDUnsigned16;
      hash[ConstGSD.GSDAttribute_ByteOffset] = 8u;
      hash[ConstGSD.GSDAttribute_BitOffset] = 0u;
      hash[ConstGSD.GSDAttribute_BitLength] = 16u;
      hash[ConstGSD.GSDAttribute_Help] = string.Empty;
      hash[ConstGSD.GSDAttribute_ValueGsdID] = string.Empty;
      hash[ConstGSD.GSDAttribute_ValueType] = GSDI.ValueTypes.GSDArea;
      hash[ConstGSD.GSDAttribute_IsChangeable] = true;
      hash[ConstGSD.GSDAttribute_IsVisible] = true;

      // Get the default value
      ushort defValue = 53356;

      // The built-in default is replaced when an F_Par_CRC child has a non-empty DefaultValue.
      // Values above 65535 throw OverflowException, which this method does not wrap.
      XPathNodeIterator iterator = nav.SelectChildren(ConstGSD.GSDElement_F_Par_CRC, ConstGSD.GSDWWW);

      if (iterator.MoveNext())
      {
        string str = iterator.Current.GetAttribute(ConstGSD.GSDAttribute_DefaultValue, string.Empty);
        if (str.Length > 0)
        {
          defValue = XmlConvert.ToUInt16(str);
        }// if
      }// if

      hash[ConstGSD.GSDAttribute_DefaultValue] = defValue;



      // fill the rest
      ArrayList list = new ArrayList();
      Hashtable tableDummy = new Hashtable();
      tableDummy.Add(ConstGSD.GSDAttribute_MinValue, null);
      tableDummy.Add(ConstGSD.GSDAttribute_MaxValue, null);

      GsdObject obj = null;

      // create the only on ValueItem
      obj = new AreaItem();
      tableDummy[ConstGSD.GSDAttribute_MinValue] = (ushort)0;
      tableDummy[ConstGSD.GSDAttribute_MaxValue] = (ushort)65535;
      ret = obj.Fill(tableDummy);
      if (!ret)
        throw new PreparationException("ValueItem couldn't be filled with data!");

      list.Add(obj);

      hash[ConstGSD.GSDAttribute_Values] = list;

      obj = new RefData();
      ret = obj.Fill(hash);
      if (!ret)
        throw new PreparationException("RefData couldn't be filled with data!");

      return obj;
    }

    #endregion

    /// <summary>
    /// the method prepares Subslots, that is given in the GSDML
    /// </summary>
    /// <param name="nav">object to prepare</param>
    /// <param name="hash">the created hashtable</param>
    protected virtual void PrepareSubslot(XPathNavigator nav, ref Hashtable hash)
    {
      // The subslot name is the element text and its text ID comes from TextId. SubslotNumber is
      // required: a missing one throws FormatException, which passes through CreateGsdObject.
      hash.Add(ConstGSD.GSDAttribute_Name, null);
      hash.Add(ConstGSD.GSDAttribute_NameTextID, null);
      hash.Add(ConstGSD.GSDAttribute_SubslotNumber, null);

      hash[ConstGSD.GSDAttribute_Name] = GetText(nav);
      hash[ConstGSD.GSDAttribute_NameTextID] = nav.GetAttribute(ConstGSD.GSDAttribute_TextId, string.Empty);


      string str = nav.GetAttribute(ConstGSD.GSDAttribute_SubslotNumber, string.Empty);
      hash[ConstGSD.GSDAttribute_SubslotNumber] = XmlConvert.ToUInt32(str);
    }

    /// <summary>
    /// the method prepares InterfaceSubmodule, that is given in the GSDML
    /// </summary>
    /// <param name="nav">object to prepare</param>
    /// <param name="hash">the created hashtable</param>
    protected virtual void PrepareInterfaceSubmodule(XPathNavigator nav, ref Hashtable hash)
    {
      // fill the table
      hash.Add(ConstGSD.GSDAttribute_SubslotNumber, null);
      hash.Add(ConstGSD.GSDAttribute_IdentNumber, null);

      hash.Add(ConstGSD.GSDAttribute_CompatibilityVersion, null);
      hash.Add(ConstGSD.GSDAttribute_IsCompatible, null);

      hash.Add(ConstGSD.GSDAttribute_SupportedRTClass, null);

      hash.Add(ConstGSD.GSDAttribute_Name, null);
      hash.Add(ConstGSD.GSDAttribute_NameTextID, null);

      hash.Add(ConstGSD.GSDAttribute_IsIsochroneModeSupported, null);

      hash.Add(ConstGSD.GSDAttribute_MaxBridgeDelay, null);
      hash.Add(ConstGSD.GSDAttribute_MaxNumberIRFrameData, null);

      hash.Add(ConstGSD.GSDAttribute_IsSynchronisationModeSupported, null);
      hash.Add(ConstGSD.GSDAttribute_SupportedSynchronisationRole, null);
      hash.Add(ConstGSD.GSDAttribute_MaxLocalJitter, null);
      hash.Add(ConstGSD.GSDAttribute_T_PLL_Max, null);

      hash.Add(ConstGSD.GSDAttribute_ApplicationRelations, null);
      hash.Add(ConstGSD.GSDAttribute_ParameterRecordData, null);


      // some inits
      XPathNodeIterator iterator = null;
      // str and bl receive the compatibility results through out parameters and are reused
      // afterwards for attribute text.
      string str = string.Empty;
      bool bl = false;



      // Compatibility
      bool ret = Help.GetCompatibilityInfo(nav, "V2.0", SupportedGsdmlVersion, out str, out bl);
      // GetCompatibilityInfo is called with V2.0 and this builder's SupportedGsdmlVersion and
      // returns the compatibility version text and flag; a false return aborts with
      // PreparationException.
      if (!ret)
        throw new PreparationException("Couldn't get compatibility info for '" + nav.LocalName + "' with ID '" + hash[ConstGSD.GSDAttribute_GsdID] + "'!");

      hash[ConstGSD.GSDAttribute_CompatibilityVersion] = str;
      hash[ConstGSD.GSDAttribute_IsCompatible] = bl;


      // Name
      hash[ConstGSD.GSDAttribute_Name] = GetText(nav);
      hash[ConstGSD.GSDAttribute_NameTextID] = nav.GetAttribute(ConstGSD.GSDAttribute_TextId, string.Empty);



      // SubslotNumber
      str = nav.GetAttribute(ConstGSD.GSDAttribute_SubslotNumber, string.Empty);
      // SubslotNumber defaults to 32768 when absent or empty.
      if (!string.IsNullOrEmpty(str))
      {
        hash[ConstGSD.GSDAttribute_SubslotNumber] = XmlConvert.ToUInt32(str);
      }
      else
        hash[ConstGSD.GSDAttribute_SubslotNumber] = 32768u;



      // IdentNumber
      str = nav.GetAttribute(ConstGSD.GSDAttribute_SubmoduleIdentNumber, string.Empty);
      // The ident number text is parsed as hex after its first two characters are dropped; e.g.
      // 0x00000100 gives 256. An absent attribute leaves the key null, and text shorter than two
      // characters makes Substring throw.
      if (!string.IsNullOrEmpty(str))
      {
        hash[ConstGSD.GSDAttribute_IdentNumber] = uint.Parse(str.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
      }



      // Supported Relation
      str = nav.GetAttribute(ConstGSD.GSDAttribute_SupportedRT_Class, string.Empty);
      // An absent SupportedRT_Class means GSDClass1; present text is mapped by
      // Enums.ConvertRTClassEnum.
      if (!string.IsNullOrEmpty(str))
      {
        hash[ConstGSD.GSDAttribute_SupportedRTClass] = Enums.ConvertRTClassEnum(str);
      }
      else
        hash[ConstGSD.GSDAttribute_SupportedRTClass] = GSDI.RTClasses.GSDClass1;


      str = nav.GetAttribute(ConstGSD.GSDAttribute_IsochroneModeSupported, string.Empty);
      // IsochroneModeSupported defaults to false.
      hash[ConstGSD.GSDAttribute_IsIsochroneModeSupported] = Help.GetBool(str, false);


      // RT_Class3Properties
      iterator = nav.SelectChildren(ConstGSD.GSDElement_RT_Class3Properties, ConstGSD.GSDWWW);

      // An RT_Class3Properties child supplies MaxBridgeDelay and MaxNumberIR_FrameData, and each
      // one stays null if its attribute is missing. Without the child both are 0.
      if (iterator.MoveNext())
      {
        str = iterator.Current.GetAttribute(ConstGSD.GSDAttribute_MaxBridgeDelay, string.Empty);
        if (!string.IsNullOrEmpty(str))
        {
          hash[ConstGSD.GSDAttribute_MaxBridgeDelay] = XmlConvert.ToUInt32(str);
        }// if


        str = iterator.Current.GetAttribute(ConstGSD.GSDAttribute_MaxNumberIR_FrameData, string.Empty);
        if (!string.IsNullOrEmpty(str))
        {
          hash[ConstGSD.GSDAttribute_MaxNumberIRFrameData] = XmlConvert.ToUInt32(str);
        }// if
      }// if
      else
      {
        hash[ConstGSD.GSDAttribute_MaxBridgeDelay] = 0u;
        hash[ConstGSD.GSDAttribute_MaxNumberIRFrameData] = 0u;
      }// else






      iterator = nav.SelectChildren(ConstGSD.GSDElement_SynchronisationMode, ConstGSD.GSDWWW);

      // A SynchronisationMode child marks synchronisation as supported; its SupportedRole defaults
      // to sync slave and T_PLL_MAX to 1000, while MaxLocalJitter stays null if it is missing.
      // Without the child: not supported, role none, jitter and T_PLL_MAX both 0.
      if (iterator.MoveNext())
      {
        hash[ConstGSD.GSDAttribute_IsSynchronisationModeSupported] = true;

        str = iterator.Current.GetAttribute(ConstGSD.GSDAttribute_MaxLocalJitter, string.Empty);
        if (!string.IsNullOrEmpty(str))
        {
          hash[ConstGSD.GSDAttribute_MaxLocalJitter] = XmlConvert.ToUInt32(str);
        }// if

        str = iterator.Current.GetAttribute(ConstGSD.GSDAttribute_SupportedRole, string.Empty);
        if (!string.IsNullOrEmpty(str))
        {
          hash[ConstGSD.GSDAttribute_SupportedSynchronisationRole] = Enums.ConvertSynchronisationRoleEnum(str);
        }// if
        else
          hash[ConstGSD.GSDAttribute_SupportedSynchronisationRole] = GSDI.SynchronisationRoles.GSDSyncSlave;

        str = iterator.Current.GetAttribute(ConstGSD.GSDAttribute_T_PLL_MAX, string.Empty);
        if (!string.IsNullOrEmpty(str))
        {
          hash[ConstGSD.GSDAttribute_T_PLL_Max] = XmlConvert.ToUInt32(str);
        }// if
        else
          hash[ConstGSD.GSDAttribute_T_PLL_Max] = 1000u;
      }// if
      else
      {
        hash[ConstGSD.GSDAttribute_IsSynchronisationModeSupported] = false;
        hash[ConstGSD.GSDAttribute_SupportedSynchronisationRole] = GSDI.SynchronisationRoles.GSDSyncRoleNone;
        hash[ConstGSD.GSDAttribute_MaxLocalJitter] = 0u;
        hash[ConstGSD.GSDAttribute_T_PLL_Max] = 0u;
      }// else



      // ApplicationRelations
      iterator = nav.SelectChildren(ConstGSD.GSDElement_ApplicationRelations, ConstGSD.GSDWWW);

      object obj = null;
      // The first ApplicationRelations child is used. Without one, null is passed so that the
      // defaults of a missing element apply, as in the null branch of PrepareApplicationRelations.
      // A null result throws, so the key is never left null.
      if (iterator.MoveNext())
      {
        obj = CreateGsdObject(ConstGSD.GSDElement_ApplicationRelations, iterator.Current);
      }// if
      else
        obj = CreateGsdObject(ConstGSD.GSDElement_ApplicationRelations, null);
      if (obj == null)
        throw new CreationException("Object '" + ConstGSD.GSDElement_ApplicationRelations + "' couldn't be created!");
      hash[ConstGSD.GSDAttribute_ApplicationRelations] = obj;

      // parameter record data
      iterator = nav.SelectDescendants(ConstGSD.GSDElement_ParameterRecordDataItem, ConstGSD.GSDWWW, false);
      // Parameter records are built from all ParameterRecordDataItem descendants; the key is null
      // when there are none.
      ArrayList list = null;
      while (iterator.MoveNext())
      {
        if (list == null)
          list = new ArrayList(iterator.Count);
        obj = CreateGsdObject(ConstGSD.GSDElement_ParameterRecordData, iterator.Current);
        if (obj == null)
          throw new CreationException("Object '" + ConstGSD.GSDElement_ParameterRecordData + "' couldn't be created!");
        list.Add(obj);
      }//while

      hash[ConstGSD.GSDAttribute_ParameterRecordData] = list;
    }

    /// <summary>
    /// the method prepares PortSubmodule, that is given in the GSDML
    /// </summary>
    /// <param name="nav">object to prepare</param>
    /// <param name="hash">the created hashtable</param>
    protected virtual void PreparePortSubmodule(XPathNavigator nav, ref Hashtable hash)
    {
      // PrepareModuleObject fills the common module keys first. The keys added after it must not
      // be among them, because Hashtable.Add throws on duplicates.
      PrepareModuleObject(nav, ref hash);

      hash.Add(ConstGSD.GSDAttribute_SubslotNumber, null);
      hash.Add(ConstGSD.GSDAttribute_Name, null);
      hash.Add(ConstGSD.GSDAttribute_NameTextID, null);

      hash.Add(ConstGSD.GSDAttribute_MAUType, null);

      hash.Add(ConstGSD.GSDAttribute_MaxPortTxDelay, null);
      hash.Add(ConstGSD.GSDAttribute_MaxPortRxDelay, null);
      hash.Add(ConstGSD.GSDAttribute_ParameterRecordData, null);


      // some inits
      XPathNodeIterator iterator = null;



      // Name
      hash[ConstGSD.GSDAttribute_Name] = GetText(nav);
      hash[ConstGSD.GSDAttribute_NameTextID] = nav.GetAttribute(ConstGSD.GSDAttribute_TextId, string.Empty);



      // SubslotNumber
      string str = nav.GetAttribute(ConstGSD.GSDAttribute_SubslotNumber, string.Empty);
      // SubslotNumber, IdentNumber and MAUType are assigned only when their attribute is present;
      // otherwise the table keeps whatever value the key already held.
      if (!string.IsNullOrEmpty(str))
      {
        hash[ConstGSD.GSDAttribute_SubslotNumber] = XmlConvert.ToUInt32(str);
      }



      // IdentNumber
      str = nav.GetAttribute(ConstGSD.GSDAttribute_SubmoduleIdentNumber, string.Empty);
      if (!string.IsNullOrEmpty(str))
      {
        // Same hex parsing as for the interface submodule: the first two characters are dropped
        // before parsing.
        hash[ConstGSD.GSDAttribute_IdentNumber] = uint.Parse(str.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
      }



      // MAUType
      str = nav.GetAttribute(ConstGSD.GSDAttribute_MAUType, string.Empty);
      if (!string.IsNullOrEmpty(str))
      {
        // MAUType text is mapped by Enums.ConvertMauTypeEnum.
        hash[ConstGSD.GSDAttribute_MAUType] = Enums.ConvertMauTypeEnum(str);
      }



      // MaxPortTxDelay
      str = nav.GetAttribute(ConstGSD.GSDAttribute_MaxPortTxDelay, string.Empty);
      // Both port delays default to 0 when absent.
      if (!string.IsNullOrEmpty(str))
      {
        hash[ConstGSD.GSDAttribute_MaxPortTxDelay] = XmlConvert.ToUInt32(str);
      }
      else
        hash[ConstGSD.GSDAttribute_MaxPortTxDelay] = 0u;

      // MaxPortRxDelay
      str = nav.GetAttribute(ConstGSD.GSDAttribute_MaxPortRxDelay, string.Empty);
      if (!string.IsNullOrEmpty(str))
      {
        hash[ConstGSD.GSDAttribute_MaxPortRxDelay] = XmlConvert.ToUInt32(str);
      }
      else
        hash[ConstGSD.GSDAttribute_MaxPortRxDelay] = 0u;



      // parameter record data
      iterator = nav.SelectDescendants(ConstGSD.GSDElement_ParameterRecordDataItem, ConstGSD.GSDWWW, false);
      // Parameter records are collected the same way as for the interface submodule; the key is
      // null when there are none.
      object obj = null;
      ArrayList list = null;
      while (iterator.MoveNext())
      {
        if (list == null)
          list = new ArrayList(iterator.Count);
        obj = CreateGsdObject(ConstGSD.GSDElement_ParameterRecordData, iterator.Current);
        if (obj == null)
          throw new CreationException("Object '" + ConstGSD.GSDElement_ParameterRecordData + "' couldn't be created!");
        list.Add(obj);
      }//while

      hash[ConstGSD.GSDAttribute_ParameterRecordData] = list;
    }

    /// <summary>
    /// the method prepares IsochroneMode, that is given in the GSDML
    /// </summary>
    /// <param name="nav">object to prepare</param>
    /// <param name="hash">the created hashtable</param>
    protected virtual void PrepareIsochroneMode(XPathNavigator nav, ref Hashtable hash)
    {
      // fill the table
      hash.Add(ConstGSD.GSDAttribute_T_DC_Base, null);
      hash.Add(ConstGSD.GSDAttribute_T_DC_Min, null);
      hash.Add(ConstGSD.GSDAttribute_T_DC_Max, null);

      hash.Add(ConstGSD.GSDAttribute_T_IO_Base, null);
      hash.Add(ConstGSD.GSDAttribute_T_IO_InputMin, null);
      hash.Add(ConstGSD.GSDAttribute_T_IO_OutputMin, null);

      hash.Add(ConstGSD.GSDAttribute_IsIsochroneModeRequired, null);

      // some inits
      string str = string.Empty;

      // All six timing attributes are required: a missing one makes XmlConvert.ToUInt32 throw
      // FormatException, which CreateGsdObject does not catch. Only IsochroneModeRequired is
      // optional, defaulting to false.
      str = nav.GetAttribute(ConstGSD.GSDAttribute_T_DC_Base, string.Empty);
      hash[ConstGSD.GSDAttribute_T_DC_Base] = XmlConvert.ToUInt32(str);

      str = nav.GetAttribute(ConstGSD.GSDAttribute_T_DC_Min, string.Empty);
      hash[ConstGSD.GSDAttribute_T_DC_Min] = XmlConvert.ToUInt32(str);

      str = nav.GetAttribute(ConstGSD.GSDAttribute_T_DC_Max, string.Empty);
      hash[ConstGSD.GSDAttribute_T_DC_Max] = XmlConvert.ToUInt32(str);


      str = nav.GetAttribute(ConstGSD.GSDAttribute_T_IO_Base, string.Empty);
      hash[ConstGSD.GSDAttribute_T_IO_Base] = XmlConvert.ToUInt32(str);

      str = nav.GetAttribute(ConstGSD.GSDAttribute_T_IO_InputMin, string.Empty);
      hash[ConstGSD.GSDAttribute_T_IO_InputMin] = XmlConvert.ToUInt32(str);

      str = nav.GetAttribute(ConstGSD.GSDAttribute_T_IO_OutputMin, string.Empty);
      hash[ConstGSD.GSDAttribute_T_IO_OutputMin] = XmlConvert.ToUInt32(str);

      str = nav.GetAttribute(ConstGSD.GSDAttribute_IsochroneModeRequired, string.Empty);
      hash[ConstGSD.GSDAttribute_IsIsochroneModeRequired] = Help.GetBool(str, false);
    }

    /// <summary>
    /// the method prepares TimingProperties, that is given in the GSDML
    /// </summary>
    /// <param name="nav">object to prepare</param>
    /// <param name="hash">the created hashtable</param>
    protected virtual void PrepareRTClass3TimingProperties(XPathNavigator nav, ref Hashtable hash)
    {
      // add new ones
      hash.Add(ConstGSD.GSDAttribute_SendClock, null);
      // Works like PrepareTimingProperties but takes its SendClock and missing-element defaults
      // from the RT class 3 arrays.
      hash.Add(ConstGSD.GSDAttribute_ReductionRatio, null);

      string str;

      // wenn der Knoten fehlt, dann kann man hier keine Daten finden
      // somit sind alle leer. In diesem Fall die Defaultwerte nehmen
      if (nav == null)
      {
        // SendClock
        str =  Attributes.DefaultRTClass3SendClock.GetValue(0).ToString();
        // With no element, the first entry of each RT class 3 default array is passed as text
        // together with the whole array.
        hash[ConstGSD.GSDAttribute_SendClock] = ValueListHelper.SeparateUnsignedValueList(str, Attributes.DefaultRTClass3SendClock);

        // ReductionRatio
        str = Attributes.DefaultRTClass3ReductionRatio.GetValue(0).ToString();
        hash[ConstGSD.GSDAttribute_ReductionRatio] = ValueListHelper.SeparateUnsignedValueList(str, Attributes.DefaultRTClass3ReductionRatio);
      }// if
      else
      {
        // Sendclock
        str = nav.GetAttribute(ConstGSD.GSDAttribute_SendClock, string.Empty);
        // wenn das Attribut fehlt, dann kann man hier keine Daten finden
        // somit sind alle leer. In diesem Fall die Defaultwerte nehmen
        if (str.Length.Equals(0))
        {
          str = Attributes.DefaultRTClass3SendClock.GetValue(0).ToString();
          hash[ConstGSD.GSDAttribute_SendClock] = ValueListHelper.SeparateUnsignedValueList(str, Attributes.DefaultRTClass3SendClock);
        }// if
        else
        {
          // The same insertion of 32 applies: a parsed list 16, 64 becomes 16, 32, 64 unless the
          // file name carries the marker.
          List<System.UInt32> obj = ValueListHelper.SeparateUnsignedValueList(str);

          if (!Filename.ToUpperInvariant().Contains("#SIEMENS-PRECONF_"))
          {
            if (!obj.Contains(32u))
            {
              obj.Add(32u);
              obj.Sort();
            }
          }

          hash[ConstGSD.GSDAttribute_SendClock] = obj;
        }

        // Reduction ratios go through the shared virtual method, which reads the ReductionRatio
        // attribute or builds its default list.
        PrepareTimingPropertiesReductionRatios(nav, ref hash);
      }
    }

    /// <summary>
    /// the method prepares SubmodulePlugData, that is given in the GSDML
    /// </summary>
    /// <param name="nav">the nav from the xml-file</param>
    /// <param name="hash">the hashtable form before</param>
    protected virtual void PrepareSubmodulePlugData(XPathNavigator nav, ref Hashtable hash)
    {
      // first add the fixed in slots to the hash
      hash.Add(ConstGSD.GSDAttribute_FixedInSlots, null);


      // assign now the data
      string str = nav.GetAttribute(ConstGSD.GSDAttribute_FixedInSubslots, string.Empty);
      // The FixedInSubslots attribute is stored under the FixedInSlots key; when it is absent the
      // key stays null.
      if (!string.IsNullOrEmpty(str))
        hash[ConstGSD.GSDAttribute_FixedInSlots] = ValueListHelper.SeparateUnsignedValueList(str);
    }

    /// <summary>
    /// the method prepares ExtendedChannelDiagnostic, that is given in the GSDML
    /// </summary>
    /// <param name="nav">the nav from the xml-file</param>
    /// <param name="hash">the hashtable form before</param>
    protected virtual void PrepareExtendedChannelDiagnostic(XPathNavigator nav, ref Hashtable hash)
    {
      // fill the table
      hash.Add(ConstGSD.GSDAttribute_ErrorType, null);                      // ErrorType
      hash.Add(ConstGSD.GSDAttribute_Name, null);
      hash.Add(ConstGSD.GSDAttribute_NameTextID, null);
      hash.Add(ConstGSD.GSDAttribute_Help, null);
      hash.Add(ConstGSD.GSDAttribute_HelpTextId, null);


      // some inits
      XPathNodeIterator iterator = null;

      // ErrorType
      string str = nav.GetAttribute(ConstGSD.GSDAttribute_ErrorType, string.Empty);
      // ErrorType is required; a missing one throws FormatException from XmlConvert.
      hash[ConstGSD.GSDAttribute_ErrorType] = XmlConvert.ToUInt32(str);

      // name
      iterator = nav.SelectChildren(ConstGSD.GSDElement_Name, ConstGSD.GSDWWW);

      // Name and Help come from the first Name and Help children, each together with its TextId; a
      // missing child leaves both of its keys null.
      if (iterator.MoveNext())
      {
        hash[ConstGSD.GSDAttribute_Name] = GetText(iterator.Current);
        hash[ConstGSD.GSDAttribute_NameTextID] = iterator.Current.GetAttribute(ConstGSD.GSDAttribute_TextId, string.Empty);
      }// if


      // Help
      iterator = nav.SelectChildren(ConstGSD.GSDElement_Help, ConstGSD.GSDWWW);

      if (iterator.MoveNext())
      {
        hash[ConstGSD.GSDAttribute_Help] = GetText(iterator.Current);
        hash[ConstGSD.GSDAttribute_HelpTextId] = iterator.Current.GetAttribute(ConstGSD.GSDAttribute_TextId, string.Empty);
      }// if
    }
  }// class
}
