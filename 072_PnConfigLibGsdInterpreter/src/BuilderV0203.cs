/*
 * Reads GSDML V2.3 device-description elements through XPath navigators and turns them into GSD
 * objects. Each Prepare method fills a Hashtable whose keys the matching object's Fill later
 * consumes. Most overrides either register their new keys as null and then call the base method,
 * or call the base method first and then add keys, so base data and V2.3 data end up in one table.
 * CreateGsdObject is the dispatch point: it handles the four V2.3-only element names itself and
 * passes every other name to the base builder. Missing attributes mostly leave their key null,
 * though several get fixed defaults or an "Is…" presence flag.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Collections;
using PnConfigLib.Gsd.Interpreter.Common;
using PnConfigLib.Gsd.Interpreter.Common.Collections;


namespace PnConfigLib.Gsd.Interpreter
{
    /// <summary>
    /// Extends the V2.025 builder, so every Prepare override here builds on the data the base
    /// version already collects.
    /// </summary>
    internal class BuilderV0203 : BuilderV02025
    {
        /// <summary>
        /// All child elements are looked up in this namespace, so an element in any other namespace
        /// is not found; attributes are read with an empty namespace instead.
        /// </summary>
        private const string GsdmlNamespaceUri = "http://www.profibus.com/GSDML/2003/11/DeviceProfile";

        public BuilderV0203()
        {
            // Records the GSDML version this builder handles so the base machinery can match it to
            // a document.
            SetSupportedGsdmlVersion("V2.3");
        }

        //#########################################################

        /* erstellt und initialisiert ein GSD-Objekt mit den konkreten Daten */
        protected override object CreateGsdObject(string name, XPathNavigator nav)
        {
            Hashtable hTable = new Hashtable(); // Datenhashtabelle
            GsdObject obj = null;

            try
            {
                // Only these four names are prepared here; for any other name obj stays null and
                // the call falls through to the base builder below.
                switch(name)
                {
                    case "SystemRedundancy":
                        PrepareSystemRedundancy(nav ,ref hTable);
                        obj = new SystemRedundancy();
                        break;
                    case "MenuData":
                        PrepareMenuData(nav, ref hTable);
                        obj = new MenuData();
                        break;
                    case "MenuRef":
                        PrepareMenuRef(nav, ref hTable);
                        obj = new MenuRef();
                        break;
                    case "ParamRef":
                        PrepareParamRef(nav, ref hTable);
                        obj = new ParamRef();
                        break;

                    default:
                        break;
                }

                // A null obj means the name was not one of the V2.3 cases, so the base builder
                // creates it instead and its result is returned directly.
                if(obj != null)
                {
                    // GSD-Objekt mit Daten füllen
                    bool bOk = obj.Fill(hTable);
                    // A failed Fill is turned into a PreparationException so it takes the same
                    // path as a failure inside a Prepare method.
                    if (!bOk) throw new PreparationException(name + " couldn´t be filled with data!");
                }
                else return base.CreateGsdObject(name, nav);
            }
            catch(PreparationException)
            {
                // Any PreparationException, whether from preparing, filling or the base call,
                // yields null instead of an exception; callers such as PrepareDeviceAccessPoint
                // test for null and throw CreationException themselves. Other exception types,
                // such as a FormatException from XmlConvert, are not caught here.
                obj = null;
            }

            return obj;
        }


        /// <summary>Lese Interfacesubmodul aus GSDML aus.</summary>
        /// <remarks>
        /// Es werden die alle vorhandenen Daten bereit gestellt.
        /// Fehlende Daten werden auf null gesetzt.
        /// </remarks>
        protected override void PrepareInterfaceSubmodule(XPathNavigator nav, ref Hashtable hash)
        {
            XPathNodeIterator iterator;

            // ##############

            hash.Add("ForwardingMode", null);			// ArrayList von string mit den Forwardingmodes
            hash.Add("StartupMode", null);				// ArrayList von string mit den StartupModes
            hash.Add("MaxRangeIrFrameID", null);		// max. Anzahl der IR-Frames
            hash.Add("MrtSupported", null);				// bool-Wert, ob MRT unterstützt wird
            hash.Add("MrpdSupported", null);			// bool-Wert, ob MRP_D unterzstützt wird
            hash.Add("MaxBridgeDelayFFW", null);		// Schaltverzögerung bei Fast-Forwarding

            hash.Add("MaxDFP_Feed", null);				// maximale Größe eines DFP-Frames
            hash.Add("MaxDFP_Frames", null);			// maximale Anzahl DFP-Frames
            hash.Add("AlignDFP_Subframes", null);		// Subframes aneinanderreihen

            hash.Add("FragmentationType", null);		// Methode zur Anwendungsdaten-Fragmentierung
            hash.Add("MaxRedPeriodLength", null);		// maximale Periodenlänge in µs

            hash.Add("MinFSO", null);					// min. Forwarding Startoffset

            // ##############

            hash.Add("IsMaxBridgeDelayFFW", null);		// legt fest, ob das Attribut vorhanden ist
            // The keys above are registered before the base call so they exist even when the
            // element is missing. Hashtable.Add throws on a duplicate key, so none of them may be
            // added again with Add later in the chain. The two "Is…" flags stay null unless
            // RT_Class3Properties is present.
            hash.Add("IsMaxDfpFeed", null);             // legt fest, ob dieses Attribut vorhanden ist

            // ##############

            base.PrepareInterfaceSubmodule(nav, ref hash);

            // Only the first RT_Class3Properties child is read; without one, every RT class 3 key
            // above keeps its null value, including the defaults set further down.
            iterator = nav.SelectChildren("RT_Class3Properties", GsdmlNamespaceUri);
            if (iterator.MoveNext())
            {
                // AlignDFP_Subframes
                string cmp = iterator.Current.GetAttribute("AlignDFP_Subframes", String.Empty);
                // An absent attribute gives an empty string, which Help.GetBool turns into the
                // default false.
                hash["AlignDFP_Subframes"] = Help.GetBool(cmp, false);

                // MaxDFP_Frames
                cmp = iterator.Current.GetAttribute("MaxDFP_Frames", String.Empty);
                if (!String.IsNullOrEmpty(cmp))
                {
                    // XmlConvert.ToUInt32 throws on text that is not an unsigned 32-bit number,
                    // e.g. "-1" or "4294967296", and that exception is not caught in
                    // CreateGsdObject.
                    hash["MaxDFP_Frames"] = XmlConvert.ToUInt32(cmp);
                }

                // ForwardingMode
                cmp = iterator.Current.GetAttribute("ForwardingMode", String.Empty);
                if (cmp.Length != 0)
                {
                    // The attribute holds a token list, which Help.SeparateTokenList splits into
                    // the ArrayList of strings the key expects.
                    hash["ForwardingMode"] = Help.SeparateTokenList(cmp);
                }

                // FragmentationType
                cmp = iterator.Current.GetAttribute("FragmentationType", String.Empty);
                if (!String.IsNullOrEmpty(cmp))
                {
                    hash["FragmentationType"] =
                        Enums.ConvertFragmentationTypeEnum(cmp);
                }
                else
                {
                    // A missing FragmentationType becomes the explicit "none" value rather than
                    // null, so consumers can always read an enum here once the element exists.
                    hash["FragmentationType"] = GSDI.FragmentationTypes.GSDFragmentationTypeNone;
                }

                // MaxDFP_Feed
                hash["IsMaxDfpFeed"] = false;
                // IsMaxDfpFeed records whether the attribute was given at all, because MaxDFP_Feed
                // itself stays null when it is absent.
                cmp = iterator.Current.GetAttribute("MaxDFP_Feed", String.Empty);
                if (!String.IsNullOrEmpty(cmp))
                {
                    hash["IsMaxDfpFeed"] = true;
                    hash["MaxDFP_Feed"] = XmlConvert.ToUInt32(cmp);
                }

                // MaxBridgeDelayFFW
                hash["IsMaxBridgeDelayFFW"] = false;
                cmp = iterator.Current.GetAttribute("MaxBridgeDelayFFW", String.Empty);
                if (!String.IsNullOrEmpty(cmp))
                {
                    hash["IsMaxBridgeDelayFFW"] = true;
                    hash["MaxBridgeDelayFFW"] = XmlConvert.ToUInt32(cmp);
                }
                else
                {
                    // Unlike MaxDFP_Feed, a missing MaxBridgeDelayFFW becomes 0, so the flag is
                    // the only way to tell "0 given" from "not given".
                    hash["MaxBridgeDelayFFW"] = 0U;
                }

                // MaxRangeIR_FrameID
                cmp = iterator.Current.GetAttribute("MaxRangeIR_FrameID", String.Empty);
                if (!String.IsNullOrEmpty(cmp))
                {
                    hash["MaxRangeIrFrameID"] = XmlConvert.ToUInt32(cmp);
                }

                // MaxRedPeriodLength
                cmp = iterator.Current.GetAttribute("MaxRedPeriodLength", String.Empty);
                if (!String.IsNullOrEmpty(cmp))
                {
                    hash["MaxRedPeriodLength"] = XmlConvert.ToUInt32(cmp);
                }

                // MinFSO
                cmp = iterator.Current.GetAttribute("MinFSO", String.Empty);
                if (!String.IsNullOrEmpty(cmp))
                {
                    hash["MinFSO"] = XmlConvert.ToUInt32(cmp);
                }
                else
                {
                    // Default forwarding start offset when MinFSO is absent; an explicit
                    // MinFSO="3000" gives 3000 instead.
                    hash["MinFSO"] = 5000U;
                }

                // StartupMode
                cmp = iterator.Current.GetAttribute("StartupMode", String.Empty);
                if (!String.IsNullOrEmpty(cmp))
                {
                    hash["StartupMode"] = Help.SeparateTokenList(cmp);
                }
                else
                {
                    // Without a StartupMode attribute the list is the single token "Legacy", the
                    // same default PrepareApplicationRelations uses.
                    ArrayList values = new ArrayList();
                    values.Add("Legacy");
                    hash["StartupMode"] = values;
                }
            }

            // MRP_D and MRT support default to false only when a MediaRedundancy element exists;
            // otherwise both keys remain null.
            iterator = nav.SelectChildren("MediaRedundancy", GsdmlNamespaceUri);
            if (iterator.MoveNext())
            {
                string cmp = iterator.Current.GetAttribute("MRPD_Supported", string.Empty);
                hash["MrpdSupported"] = Help.GetBool(cmp, false);

                cmp = iterator.Current.GetAttribute("MRT_Supported", string.Empty);
                hash["MrtSupported"] = Help.GetBool(cmp, false);
            }

            // PeerToPeerJitter is assigned with the indexer rather than registered with Add, so
            // the key may be created here for the first time. It is only written when a
            // SynchronisationMode element exists.
            iterator = nav.SelectChildren("SynchronisationMode", GsdmlNamespaceUri);
            if (iterator.MoveNext())
            {
                string cmp = iterator.Current.GetAttribute("PeerToPeerJitter", String.Empty);
                if (!String.IsNullOrEmpty(cmp))
                {
                    hash["PeerToPeerJitter"] = XmlConvert.ToUInt32(cmp);
                }
                //the value was not specified use the value T_PLL_Max instead (this is required by gsdml specification)
                else if (hash.ContainsKey("T_PLL_Max"))
                {
                    // The fallback copies whatever the table holds under T_PLL_Max, so if that key
                    // exists with a null value the jitter also becomes null. If neither the
                    // attribute nor T_PLL_Max is present, PeerToPeerJitter is not set by this
                    // method at all.
                    hash["PeerToPeerJitter"] = hash["T_PLL_Max"];
                }
            }
        }

        /// <summary>Lese <see cref="DeviceAccessPointItem"/>-Element aus GSDML aus.</summary>
        /// <param name="nav"></param>
        /// <param name="hash"></param>
        protected override void PrepareDeviceAccessPoint(XPathNavigator nav, ref Hashtable hash)
        {
            // Here the base runs first and the V2.3 keys are added afterwards, so the base chain
            // must not have added any of them, or Add throws.
            base.PrepareDeviceAccessPoint(nav, ref hash);

            // #############

            hash.Add("IsAutoConfigurationSupported", null);                    // legt fest, ob die automatische Konfiguration einer Station unterstützt wird
            hash.Add("IsCirSupported", null);                    // legt fest, ob CIR unterstützt wird

            // #############
            hash.Add("SystemRedundancy", null);					// enthält das System-Redundanz-Object
            hash.Add("LLDP_NoD_Supported", null);				// legt fest, ob LLDP_NoD unterstützt wird

            // #############

            // legt fest, ob das PrmBeginPrmEnd-Sequencing (shared input/PDEV)
            // unterstützt wird bzw. nicht unterstützt wird.
            hash.Add("IsPrmBeginPrmEndSequenceSupported", null);

            // FieldResetToFactoryModes stays null unless the attribute is present.
            hash.Add("FieldResetToFactoryModes", null);
            hash.Add("PnIoVersion", null);

            string xml = nav.GetAttribute("CIR_Supported", String.Empty);
            hash["IsCirSupported"] = Help.GetBool(xml, false);

            xml = nav.GetAttribute("LLDP_NoD_Supported", String.Empty);
            hash["LLDP_NoD_Supported"] = Help.GetBool(xml, false);

            xml = nav.GetAttribute("PrmBeginPrmEndSequenceSupported", String.Empty);
            hash["IsPrmBeginPrmEndSequenceSupported"] = Help.GetBool(xml, false);

            xml = nav.GetAttribute("AutoconfigurationSupported", String.Empty);
            hash["IsAutoConfigurationSupported"] = Help.GetBool(xml, false);


            xml = nav.GetAttribute("ResetToFactoryModes", String.Empty);
            if (!String.IsNullOrEmpty(xml))
            {
                // The attribute is a list of unsigned values, which ValueListHelper splits into
                // the collection stored under this key.
                hash["FieldResetToFactoryModes"] = ValueListHelper.SeparateUnsignedValueList(xml);
            }

            xml = nav.GetAttribute("PNIO_Version", String.Empty);
            // Stored unchecked, so a missing PNIO_Version leaves an empty string rather than null.
            hash["PnIoVersion"] = xml;

            XPathNodeIterator iterator = nav.SelectChildren("SystemRedundancy", GsdmlNamespaceUri);
            if (iterator.MoveNext())
            {
                // The SystemRedundancy child goes through CreateGsdObject, which runs
                // PrepareSystemRedundancy and Fill; a null result means that step failed and is
                // escalated as a CreationException here. Only the first such child is used.
                Object v = CreateGsdObject("SystemRedundancy", iterator.Current);
                if (v == null) throw new CreationException("Object 'SystemRedundancy' couldn´t be created!");

                hash["SystemRedundancy"] = v;
            }
        }

        /// <summary>
        /// <see cref="IoBaseItem"/>-Element aus der GSDML-Datei auslesen
        /// </summary>
        /// <param name="nav"></param>
        /// <param name="hash"></param>
        protected override void PrepareIOConfigData(XPathNavigator nav, ref Hashtable hash)
        {
            // Each length has a companion "Is…" flag so consumers can tell a given value from a
            // default.
            hash.Add("MaxApplicationInputLength", null);
            hash.Add("IsMaxApplicationInputLength", null);

            hash.Add("MaxApplicationOutputLength", null);
            hash.Add("IsMaxApplicationOutputLength", null);

            hash.Add("MaxApplicationDataLength", null);
            hash.Add("IsMaxApplicationDataLength", null);

            base.PrepareIOConfigData(nav, ref hash);

            //-------------------------------------------------

            hash["IsMaxApplicationInputLength"] = false;
            string xml = nav.GetAttribute("MaxApplicationInputLength", string.Empty);

            if (String.IsNullOrEmpty(xml))
            {
                // A missing input length is stored as 0 with the flag false; e.g.
                // MaxApplicationInputLength="1440" yields 1440 with the flag true.
                hash["MaxApplicationInputLength"] = 0U;
            }
            else
            {
                hash["MaxApplicationInputLength"] = XmlConvert.ToUInt32(xml);
                hash["IsMaxApplicationInputLength"] = true;
            }

            //-------------------------------------------------

            hash["IsMaxApplicationOutputLength"] = false;
            xml = nav.GetAttribute("MaxApplicationOutputLength", string.Empty);

            if (String.IsNullOrEmpty(xml))
            {
                hash["MaxApplicationOutputLength"] = 0U;
            }
            else
            {
                hash["MaxApplicationOutputLength"] = XmlConvert.ToUInt32(xml);
                hash["IsMaxApplicationOutputLength"] = true;
            }

            //-------------------------------------------------

            hash["IsMaxApplicationDataLength"] = false;
            xml = nav.GetAttribute("MaxApplicationDataLength", string.Empty);

            // MaxApplicationDataLength has no else branch: when absent it keeps the null value
            // registered above, unlike the input and output lengths, which fall back to 0.
            if (!String.IsNullOrEmpty(xml))
            {
                hash["MaxApplicationDataLength"] = XmlConvert.ToUInt32(xml);
                hash["IsMaxApplicationDataLength"] = true;
            }
        }


        /// <summary>
        /// <see cref="ApplicationRelationsItem"/>-Element aus der GSDML-Datei auslesen
        /// </summary>
        /// <param name="nav"></param>
        /// <param name="hash"></param>
        protected override void PrepareApplicationRelations(XPathNavigator nav, ref Hashtable hash)
        {
            // Registered before the base call and filled in afterwards, so it does not depend on
            // anything the base stores.
            hash.Add("StartupMode", null);

            base.PrepareApplicationRelations(nav, ref hash);

            //-------------------------------------------------

            string xml = nav.GetAttribute("StartupMode", String.Empty);
            if (xml.Length != 0)
            {
                hash["StartupMode"] = Help.SeparateTokenList(xml);
            }
            //legacy is mandatory for every V2.3 device
            else
            {
                // A missing StartupMode gives a one-element list containing "Legacy", never null.
                ArrayList values = new ArrayList();
                values.Add("Legacy");
                hash["StartupMode"] = values;
            }
        }

        /// <summary>
        /// <see cref="PortSubmoduleItem"/>-Element aus der GSDML-Datei auslesen
        /// </summary>
        /// <param name="nav"></param>
        /// <param name="hash"></param>
        protected override void PreparePortSubmodule(XPathNavigator nav, ref Hashtable hash)
        {
            // ShortPreamble100MBitSupported stays null when the attribute is absent; the flag
            // tells consumers whether it was given.
            hash.Add("ShortPreamble100MBitSupported", null);
            hash.Add("IsShortPreamble100MBitSupported", null);

            base.PreparePortSubmodule(nav, ref hash);

            //-------------------------------------------------

            hash["IsShortPreamble100MBitSupported"] = false;
            string xml = nav.GetAttribute("ShortPreamble100MBitSupported", String.Empty);

            // GetAttribute yields an empty string for a missing attribute, so Length 0 means "not
            // given".
            if (xml.Length != 0)
            {
                hash["IsShortPreamble100MBitSupported"] = true;
                hash["ShortPreamble100MBitSupported"] = Help.GetBool(xml, false);
            }
        }

        //#########################################################

        /* Lese <System-Redundancy>-Element aus GSDML aus */
        /// <remarks>
        /// Es werden alle vorhandenen Daten bereit gestellt. Fehlende Daten werden auf null gesetzt.
        /// </remarks>
        protected virtual void PrepareSystemRedundancy(XPathNavigator nav, ref Hashtable hash)
        {
            #region Hashtable initialisieren
            // Keys are created up front so Fill always finds them; DeviceType, MaxSwitchOverTime
            // and NumberOfSrArSets stay null when their attributes are missing, while the two
            // booleans default to false.
            hash.Add("DeviceType", null);					// enthält den SR-DeviceType
            hash.Add("MaxSwitchOverTime", null);			// enthält die max. Zeit für einen Umschaltevorgang
            hash.Add("PrimaryArOnBothNapsSupported", null);
            hash.Add("NumberOfSrArSets", null);				// Anzahl der unterstützten AR-Sets

            hash.Add("RT_InputOnBackupAR_Supported", null);
            #endregion

            #region Daten aus GSDML auslesen
            string xml = nav.GetAttribute("DeviceType", String.Empty);
            if (!String.IsNullOrEmpty(xml))
            {
                // The attribute text is mapped to the redundancy device-type enum by
                // Enums.ConvertRedundancyDeviceTypeEnum.
                hash["DeviceType"] =
                    Enums.ConvertRedundancyDeviceTypeEnum(xml);
            }

            // MaxSwitchOverTime
            xml = nav.GetAttribute("MaxSwitchOverTime", String.Empty);
            if (!String.IsNullOrEmpty(xml))
            {
                hash["MaxSwitchOverTime"] = XmlConvert.ToUInt32(xml);
            }

            // NumberOfAR-Sets
            xml = nav.GetAttribute("NumberOfAR_Sets", String.Empty);
            if (!String.IsNullOrEmpty(xml))
            {
                // Read from NumberOfAR_Sets but stored under NumberOfSrArSets, the key Fill
                // expects.
                hash["NumberOfSrArSets"] = XmlConvert.ToUInt32(xml);
            }

            //PrimaryAR_OnBothNAPsSupported 
            xml = nav.GetAttribute("PrimaryAR_OnBothNAPsSupported", String.Empty);
            hash["PrimaryArOnBothNapsSupported"] = Help.GetBool(xml, false);

            //RT_InputOnBackupAR_Supported
            xml = nav.GetAttribute("RT_InputOnBackupAR_Supported", String.Empty);
            hash["RT_InputOnBackupAR_Supported"] = Help.GetBool(xml, false);
            #endregion
        }

        /// <summary>
        /// Spezialanpassung V2.3
        /// </summary>
        /// <param name="nav"></param>
        /// <param name="hash"></param>
        protected override void PrepareParameterRecordData(XPathNavigator nav, ref Hashtable hash)
        {
            // MenuItems is registered before the base call and set at the end, after all menu
            // items have been read.
            hash.Add("MenuItems", null);					// enthält ArrayList mit Objekten vom Typ <MenuData>;

            // #############

            // Grunddaten auslesen
            base.PrepareParameterRecordData(nav, ref hash);

            // #############

            // Alle Klassen auslesen
            Object obj;

            // auszulesende Daten
            ArrayList al = null;

            // The menu items are read from the MenuList child only after the iterator is advanced
            // onto it, which happens when exactly one MenuList exists.
            XPathNodeIterator iterator = nav.SelectChildren("MenuList", GsdmlNamespaceUri);
            if (iterator.Count == 1) iterator.MoveNext();

            // With one MenuList, tmpNav is that element and its MenuItem children are walked next.
            XPathNavigator tmpNav = iterator.Current;
            iterator = tmpNav.SelectChildren("MenuItem", GsdmlNamespaceUri);

            while (iterator.MoveNext())
            {
                // The list is created lazily, sized from the MenuItem count, so MenuItems ends up
                // null rather than an empty list when no MenuItem is found.
                if (al == null) al = new ArrayList(iterator.Count);

                // Each MenuItem goes through CreateGsdObject and therefore PrepareMenuData and
                // Fill; one failure aborts the whole record with CreationException.
                obj = CreateGsdObject("MenuData", iterator.Current);
                if (obj == null) throw new CreationException("Object 'MenuData' couldn´t be created!");

                al.Add(obj);
            }

            // #############

            hash["MenuItems"] = al;
        }


        /// <summary>
        /// Spezialanpassung V2.3
        /// </summary>
        /// <param name="nav"></param>
        /// <param name="hash"></param>
        protected override void PrepareRefData(XPathNavigator nav, ref Hashtable hash)
        {
            // ParamID is registered before the base call so the base preparation sees a table that
            // already holds it.
            hash.Add("ParamID", null);

            // #############

            // Grunddaten auslesen
            base.PrepareRefData(nav, ref hash);

            // #############

            // ID-Attribut auslesen
            string xml = nav.GetAttribute("ID", String.Empty);
            // The ID attribute is stored as-is; a missing ID gives an empty string, not null.
            hash["ParamID"] = xml;
        }

        #region V2.3 spezific elements

        /// <summary>
        /// Menüdaten aus GSDML auslesen.
        /// </summary>
        /// <param name="nav">datenliefernder Navigator</param>
        /// <param name="hash">Hashtable mit den Daten</param>
        protected virtual void PrepareMenuData(XPathNavigator nav, ref Hashtable hash)
        {
            // Called through CreateGsdObject("MenuData") for each MenuItem. It collects the item's
            // own ID and name plus resolved lists of menu and parameter references.
            hash.Add("MenuItemID", null);
            hash.Add("Name", null);
            hash.Add("NameTextID", null);

            //Liste
            hash.Add("MenuRefs", null);                  // Liste von MenuRef

            //Liste
            hash.Add("ParamRefs", null);                 // Liste von ParamRef


            // Attribute auslesen
            string attr = nav.GetAttribute("ID", String.Empty);
            hash["MenuItemID"] = attr;

            //Einzelne Elemente auslesen
            XPathNodeIterator iterator;

            //Name des MenüItems auslesen
            iterator = nav.SelectChildren("Name", GsdmlNamespaceUri);

            // The name is only read when exactly one Name child exists; otherwise Name and
            // NameTextID stay null.
            if (iterator.Count == 1)
            {
                iterator.MoveNext();
                XPathNavigator tmpNav = iterator.Current;

                //Get name from text block
                string name = GetText(tmpNav);
                hash["Name"] = name;
                hash["NameTextID"] = tmpNav.GetAttribute("TextId", String.Empty);
            }

            //Menüreferenzen auslesen
            iterator = nav.SelectChildren("MenuRef", GsdmlNamespaceUri);
            ArrayList menuRef = null;   //Referenzliste

            // MenuRef entries are built directly here, not through CreateGsdObject, so their names
            // come from the target menu item rather than from the MenuRef element itself.
            while (iterator.MoveNext())
            {
                if (menuRef == null) menuRef = new ArrayList(iterator.Count);
                XPathNavigator tmpNav = iterator.Current;

                string name = String.Empty;
                string menuRefID = tmpNav.GetAttribute("MenuTarget", String.Empty);

                //Get the Name from Target Item
                XPathNodeIterator itTarget = nav.SelectChildren("MenuRef", GsdmlNamespaceUri);
                itTarget.MoveNext();

                // Two steps up from the first MenuRef reach the parent of the current MenuItem,
                // the list holding all sibling MenuItems that a MenuTarget can point to.
                tmpNav = itTarget.Current;
                tmpNav.MoveToParent();
                tmpNav.MoveToParent();

                // The siblings are searched for the item whose ID equals MenuTarget; e.g.
                // MenuTarget "M2" takes the name of the MenuItem with ID "M2".
                XPathNodeIterator itChild = tmpNav.SelectChildren("MenuItem", GsdmlNamespaceUri);

                while (itChild.MoveNext())
                {
                    //Get the Name
                    XPathNavigator tmp = itChild.Current;

                    string id = tmp.GetAttribute("ID", String.Empty);
                    // The first matching ID ends the search. When no item matches, or the match
                    // lacks exactly one Name child, the reference keeps an empty name.
                    if (id == menuRefID)
                    {
                        XPathNodeIterator itName = tmp.SelectChildren("Name", GsdmlNamespaceUri);

                        if (itName.Count == 1)
                        {
                            itName.MoveNext();
                            XPathNavigator tmpNew = itName.Current;

                            name = GetText(tmpNew);
                        }
                        break;
                    }
                }

                MenuRef mRef = new MenuRef();
                mRef.Name = name;
                mRef.MenuRefID = menuRefID;

                menuRef.Add(mRef);
            }
            // Stays null when the item has no MenuRef children, because the list is only created
            // inside the loop.
            hash["MenuRefs"] = menuRef;


            //Parameterreferenzen auslesen
            iterator = nav.SelectChildren("ParameterRef", GsdmlNamespaceUri);
            ArrayList paramRef = null;

            while (iterator.MoveNext())
            {
                // Like the menu list, paramRef is created only on the first ParameterRef, so
                // ParamRefs is null when there are none.
                if (paramRef == null) paramRef = new ArrayList(iterator.Count);
                XPathNavigator tmpNav = iterator.Current;

                string name = String.Empty;
                string paramRefID = tmpNav.GetAttribute("ParameterTarget", String.Empty);

                //Get the Name from Target Item
                XPathNodeIterator itTarget = nav.SelectChildren("ParameterRef", GsdmlNamespaceUri);
                itTarget.MoveNext();

                tmpNav = itTarget.Current;
                // Three steps up from the first ParameterRef go past the MenuItem and the menu
                // list to the element that contains them. Its Ref children are the parameters a
                // ParameterTarget can name.
                tmpNav.MoveToParent();
                tmpNav.MoveToParent();
                tmpNav.MoveToParent();

                XPathNodeIterator itChild = tmpNav.SelectChildren("Ref", GsdmlNamespaceUri);

                while (itChild.MoveNext())
                {
                    //Get the name
                    XPathNavigator tmp = itChild.Current;

                    string id = tmp.GetAttribute("ID", String.Empty);
                    if (id == paramRefID)
                    {
                        // The name is the text GetText returns for the matching Ref element
                        // itself; without a match it remains an empty string.
                        name = GetText(tmp);
                        break;
                    }
                }

                ParamRef pRef = new ParamRef();
                pRef.Name = name;
                pRef.ParamRefID = paramRefID;

                paramRef.Add(pRef);
            }
            // Each entry pairs the resolved name with the ParameterTarget value, even when the
            // name could not be resolved.
            hash["ParamRefs"] = paramRef;
        }

        /// <summary>Menüreferenz aus GSDML auslesen</summary>
        /// <remarks>Es werden die alle vorhandenen Daten bereit gestellt. Fehlende Daten werden auf null gesetzt.
        /// </remarks>
        /// <param name="nav">datenliefernder Navigator</param>
        /// <param name="hash">leere (noch zu füllende) Hashtable</param>
        protected virtual void PrepareMenuRef(XPathNavigator nav, ref Hashtable hash)
        {
            // Unlike the references built inside PrepareMenuData, this reads the name from a Name
            // child of the MenuRef element itself.
            hash.Add("MenuRefID", null);
            hash.Add("Name", null);

            // Attribute auslesen
            string attr = nav.GetAttribute("MenuTarget", String.Empty);
            hash["MenuRefID"] = attr;

            //Einzelne Elemente auslesen
            XPathNodeIterator iterator;

            //Name des MenüItems auslesen
            iterator = nav.SelectChildren("Name", GsdmlNamespaceUri);

            // Name stays null unless exactly one Name child exists; a missing MenuTarget yields an
            // empty MenuRefID.
            if (iterator.Count == 1)
            {
                iterator.MoveNext();
                XPathNavigator tmpNav = iterator.Current;

                string name = GetText(tmpNav);
                hash["Name"] = name;
            }
        }


        /// <summary>Parameterreferenz aus GSDML auslesen</summary>
        /// <remarks>Es werden die alle vorhandenen Daten bereit gestellt. Fehlende Daten werden auf null gesetzt.
        /// </remarks>
        /// <param name="nav">datenliefernder Navigator</param>
        /// <param name="hash">leere (noch zu füllende) Hashtable</param>
        protected virtual void PrepareParamRef(XPathNavigator nav, ref Hashtable hash)
        {
            // Reads the target from ParameterTarget and the name from a Ref child of this element,
            // not from the referenced parameter.
            hash.Add("ParamRefID", null);
            hash.Add("Name", null);

            // Attribute auslesen
            string attr = nav.GetAttribute("ParameterTarget", String.Empty);
            hash["ParamRefID"] = attr;

            //Einzelne Elemente auslesen
            XPathNodeIterator iterator;

            //Name des Ref-Elements auslesen
            iterator = nav.SelectChildren("Ref", GsdmlNamespaceUri);

            // Zero or several Ref children leave Name null; only a single Ref supplies the name.
            if (iterator.Count == 1)
            {
                iterator.MoveNext();
                XPathNavigator tmpNav = iterator.Current;

                string name = GetText(tmpNav);
                hash["Name"] = name;
            }
        }

        #endregion
    }
}
