/*
 * Extends BuilderV0203 to read the GSDML elements and attributes of the version set in its
 * constructor. Each Prepare override follows the same pattern: register any new Hashtable keys
 * with null, let the base class fill its own keys, then set the new keys from the XPath navigator,
 * so a GsdObject's Fill later receives both. CreateGsdObject builds the one new object kind and
 * hands every other name to the base class. PrepareDevice relies on the XPath query that
 * InitExpressions adds, so expressions must be initialised before devices are prepared.
 * F-parameter record data is rebuilt as an ordered list of RefData entries whose count and record
 * length depend on an optional F_iPar_CRC element.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Schema;

using GSDI;
using PnConfigLib.Gsd.Interpreter.Common;

namespace PnConfigLib.Gsd.Interpreter
{
    /// <summary>
    /// Builder whose overrides extend the base builder's hash keys; Hashtable.Add throws on a
    /// duplicate key, so any key added here must not also be added by the base method it extends.
    /// </summary>
    class BuilderV02031 : BuilderV0203
    {
        public BuilderV02031()
        {
            // Registers the GSDML version this builder declares it supports.
            SetSupportedGsdmlVersion("V2.31");
        }

        /// <summary>
        /// Returns false if the base expressions fail or if compiling the new query raises an
        /// XPathException; in the first case nothing is added here.
        /// </summary>
        protected override bool InitExpressions()
        {
            bool retVal = true;

            try
            {
                // The base expressions are set up first; on failure this method stops before
                // adding its own.
                retVal = base.InitExpressions();
                if (!retVal) { return false; }

                XPathNavigator nav = Gsd.CreateNavigator();
                // The namespace manager shares the navigator's name table so that the prefixes
                // registered below resolve against this document.
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(nav.NameTable);

                //	Namespace Cache
                nsmgr.AddNamespace("gsddef", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                nsmgr.AddNamespace("gsdbase", "http://www.profibus.com/GSDML/2003/11/Primitives");
                nsmgr.AddNamespace("gsdprim", "http://www.profibus.com/Common/2003/11/Primitives");
                nsmgr.AddNamespace("gsdxsd", XmlSchema.Namespace);
                nsmgr.AddNamespace("gsdxsi", XmlSchema.InstanceNamespace);

                // The leading "//" makes the query search the whole document from its root,
                // whatever node it is later evaluated against.
                XPathExpression xpe = nav.Compile("//gsddef:ChannelDiagList/gsddef:SystemDefinedChannelDiagItem");
                // Binding the namespace context is what lets the gsddef prefix in the query
                // resolve when it is evaluated.
                xpe.SetContext(nsmgr);
                // Stored under the key PrepareDevice looks up.
                Expressions.Add("SystemDefinedChannelDiagItem", xpe);
            }
            catch (XPathException)
            {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Returns null instead of throwing when preparation or filling raises a
        /// PreparationException; callers in this class turn that null into a CreationException.
        /// Other exceptions, such as format errors from XmlConvert, are not caught here and
        /// propagate.
        /// </summary>
        protected override object CreateGsdObject(string name, XPathNavigator nav)
        {
            // Empty table that the Prepare method populates through its ref parameter before Fill
            // reads it.
            Hashtable hash = new Hashtable();
            GsdObject go = null;

            try
            {
                switch (name)
                {
                    // Only this name is built here; any other name leaves go null and falls
                    // through to the base builder.
                    case "SystemDefinedChannelDiagnostic":
                        PrepareSystemDefinedChannelDiagnostic(nav, ref hash);
                        go = new SystemDefinedChannelDiagnostic();
                        break;
                }

                if (go != null)
                {
                    bool filled = go.Fill(hash);
                    // A failed Fill is turned into a PreparationException so that it takes the
                    // same catch path and yields null.
                    if (!filled) throw new PreparationException(name + " couldn´t be filled with data!");
                }
                else
                    return base.CreateGsdObject(name, nav);
            }
            catch (PreparationException)
            {
                go = null;
            }

            return go;
        }

        /// <summary>
        /// Adds media redundancy, RT class 3 gap and yellow-time values to the base interface
        /// submodule data. The Is flags tied to the RT_Class3Properties and MediaRedundancy
        /// children stay null, not false, when that child element is missing, because they are only
        /// set inside its branch.
        /// </summary>
        protected override void PrepareInterfaceSubmodule(XPathNavigator nav, ref Hashtable hash)
        {
            //	Add new supported attribute to the old one!
            hash.Add("SupportedMultipleRoles", null);
            hash.Add("MaxMRPInstances", null);


            hash.Add("IsSupportedMultipleRoles", null);
            hash.Add("IsMaxMRPInstances", null);
            hash.Add("MinRTC3Gap", null);
            hash.Add("MaxFrameStartTime", null);
            hash.Add("MinNRTGap", null);
            hash.Add("MinYellowTime", null);
            hash.Add("YellowSafetyMargin", null);
            hash.Add("IsMinRTC3Gap", null);
            hash.Add("IsMaxFrameStartTime", null);
            hash.Add("IsMinNRTGap", null);
            hash.Add("IsMinYellowTime", null);
            hash.Add("IsYellowSafetyMargin", null);
            hash.Add("PDEV_CombinedObjectSupported", null);



            //	At first call the GSDMLv2.3 interpreters code
            base.PrepareInterfaceSubmodule(nav, ref hash);

            // Each optional numeric attribute follows one rule: the flag is set false, and only a
            // non-empty attribute sets it true and stores the parsed value. GetAttribute returns
            // an empty string when the attribute is missing; XmlConvert.ToUInt32 throws on text
            // that is not an unsigned 32-bit number.
            hash["IsMaxFrameStartTime"] = false;
            String tmp = nav.GetAttribute("MaxFrameStartTime", String.Empty);
            if (tmp.Length != 0)
            {
                hash["IsMaxFrameStartTime"] = true;
                hash["MaxFrameStartTime"] = XmlConvert.ToUInt32(tmp);
            }

            hash["IsMinNRTGap"] = false;
            // The XML attribute name carries an underscore that the hash key does not.
            tmp = nav.GetAttribute("MinNRT_Gap", String.Empty);
            if (tmp.Length != 0)
            {
                hash["IsMinNRTGap"] = true;
                hash["MinNRTGap"] = XmlConvert.ToUInt32(tmp);
            }

            tmp = nav.GetAttribute("PDEV_CombinedObjectSupported", String.Empty);
            // Help.GetBool is given false as the fallback for this attribute.
            hash["PDEV_CombinedObjectSupported"] = Help.GetBool(tmp, false);


            //	New elements and attributes
            XPathNodeIterator nodeIter = nav.SelectChildren("RT_Class3Properties", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            // Only the first RT_Class3Properties child is read.
            if (nodeIter.MoveNext())
            {
                hash["IsMinRTC3Gap"] = false;
                tmp = nodeIter.Current.GetAttribute("MinRTC3_Gap", String.Empty);
                if (tmp.Length != 0)
                {
                    hash["IsMinRTC3Gap"] = true;
                    hash["MinRTC3Gap"] = XmlConvert.ToUInt32(tmp);
                }

                hash["IsMinYellowTime"] = false;
                tmp = nodeIter.Current.GetAttribute("MinYellowTime", String.Empty);
                if (tmp.Length != 0)
                {
                    hash["IsMinYellowTime"] = true;
                    hash["MinYellowTime"] = XmlConvert.ToUInt32(tmp);
                }

                hash["IsYellowSafetyMargin"] = false;
                tmp = nodeIter.Current.GetAttribute("YellowSafetyMargin", String.Empty);
                if (tmp.Length != 0)
                {
                    hash["IsYellowSafetyMargin"] = true;
                    hash["YellowSafetyMargin"] = XmlConvert.ToUInt32(tmp);
                }
            }

            nodeIter = nav.SelectChildren("MediaRedundancy", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            if (nodeIter.MoveNext())
            {
                // Once the element exists, SupportedMultipleRoles is always set, to an empty list
                // when the attribute is missing or empty.
                hash["IsSupportedMultipleRoles"] = false;

                String tmpString = nodeIter.Current.GetAttribute("SupportedMultipleRole", String.Empty);
                ArrayList al = new ArrayList();
                if (!String.IsNullOrEmpty(tmpString))
                {
                    hash["IsSupportedMultipleRoles"] = true;
                    // The attribute holds a list of tokens; each token becomes one enum value via
                    // Enums, in the order given, so "A B" yields a two-item list.
                    ArrayList tokenList = Help.SeparateTokenList(tmpString);
                    foreach (String s in tokenList)
                    {
                        al.Add(Enums.ConvertMrSupportedRolesEnum(s));
                    }


                }
                hash["SupportedMultipleRoles"] = al;


                // Same flag-then-parse rule as the other optional numbers, read from the same
                // MediaRedundancy element.
                hash["IsMaxMRPInstances"] = false;
                tmpString = nodeIter.Current.GetAttribute("MaxMRP_Instances", String.Empty);
                if (!String.IsNullOrEmpty(tmpString))
                {
                    hash["IsMaxMRPInstances"] = true;
                    hash["MaxMRPInstances"] = XmlConvert.ToUInt32(tmpString);
                }




            }

        }

        /// <summary>
        /// Adds the optional MinRDHT value; IsMinRDHT is false when the attribute is missing or
        /// empty, otherwise true with the parsed number.
        /// </summary>
        protected override void PrepareSystemRedundancy(XPathNavigator nav, ref Hashtable hash)
        {
            hash.Add("MinRDHT", null);
            hash.Add("IsMinRDHT", null);

            base.PrepareSystemRedundancy(nav, ref hash);

            hash["IsMinRDHT"] = false;
            String tmp = nav.GetAttribute("MinRDHT", String.Empty);
            if (!String.IsNullOrEmpty(tmp))
            {
                hash["IsMinRDHT"] = true;
                hash["MinRDHT"] = XmlConvert.ToUInt32(tmp);
            }

        }

        /// <summary>
        /// Fills ErrorType and the two lists of nested extended diagnostics for one
        /// SystemDefinedChannelDiagItem element.
        /// </summary>
        protected virtual void PrepareSystemDefinedChannelDiagnostic(XPathNavigator nav, ref Hashtable hash)
        {
            hash.Add("ErrorType", null);
            hash.Add("ProfileExtendedChannelDiagnostics", null);
            hash.Add("ExtendedChannelDiagnostics", null);



            //	Calc agents attributes
            String attrib = nav.GetAttribute("ErrorType", String.Empty);


            //	ErrorType
            hash["ErrorType"] = XmlConvert.ToUInt32(attrib);

            //	ProfileExtendedChannelDiagnostics  
            XPathNodeIterator nodeIter = nav.SelectDescendants("ProfileExtChannelDiagItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile", false);
            object o = null;
            ArrayList childHash = null;
            while (nodeIter.MoveNext())
            {
                // The list is created only when the first item is found, so the hash value stays
                // null, not an empty list, when there are no items; Count is used as the initial
                // capacity.
                if (childHash == null)
                    childHash = new ArrayList(nodeIter.Count);
                // Goes through the virtual factory; this class does not handle the name itself, so
                // the base builder creates it.
                o = CreateGsdObject("ProfileExtendedChannelDiagnostic", nodeIter.Current);
                if (o == null) throw new CreationException("Object 'ProfileExtendedChannelDiagnostic' couldn´t be created!");

                childHash.Add(o);
            }
            hash["ProfileExtendedChannelDiagnostics"] = childHash;

            //	ExtendedChannelDiagnostics  
            nodeIter = nav.SelectDescendants("ExtChannelDiagItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile", false);
            childHash = null;
            while (nodeIter.MoveNext())
            {
                if (childHash == null)
                    childHash = new ArrayList(nodeIter.Count);
                o = CreateGsdObject("ExtendedChannelDiagnostic", nodeIter.Current);
                if (o == null) throw new CreationException("Object 'ExtendedChannelDiagnostic' couldn´t be created!");

                childHash.Add(o);
            }
            hash["ExtendedChannelDiagnostics"] = childHash;


        }

        /// <summary>
        /// Adds the list of system-defined channel diagnostics to the base device data, using the
        /// compiled query from InitExpressions.
        /// </summary>
        protected override void PrepareDevice(XPathNavigator nav, ref Hashtable hash)
        {
            hash.Add("SystemDefinedChannelDiagnostics", null);

            base.PrepareDevice(nav, ref hash);

            object o = null;
            ArrayList childHash = null;

            // Because the query starts at the document root, items are collected from every
            // ChannelDiagList in the document, not only those below this node.
            XPathNodeIterator nodeIter = nav.Select(Expressions["SystemDefinedChannelDiagItem"] as XPathExpression);
            while (nodeIter.MoveNext())
            {
                if (childHash == null)
                    childHash = new ArrayList(nodeIter.Count);
                o = CreateGsdObject("SystemDefinedChannelDiagnostic", nodeIter.Current);
                // A null result from the factory means preparation or filling failed; this turns
                // it into an exception that aborts device preparation.
                if (o == null) throw new CreationException("Object 'SystemDefinedChannelDiagnostic' couldn´t be created!");

                childHash.Add(o);
            }
            // Stays null when the document has no such items.
            hash["SystemDefinedChannelDiagnostics"] = childHash;

        }

        /// <summary>
        /// Adds nested extended channel diagnostics to each profile channel diagnostic, using the
        /// same lazily created list rule as above: null when none are found.
        /// </summary>
        protected override void PrepareProfileChannelDiagnostic(XPathNavigator nav, ref Hashtable hash)
        {
            hash.Add("ExtendedChannelDiagnostics", null);

            //	At first call the GSDMLv2.3 interpreters code
            base.PrepareProfileChannelDiagnostic(nav, ref hash);

            //	ExtendedChannelDiagnostics  
            XPathNodeIterator nodeIter = nav.SelectDescendants("ExtChannelDiagItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile", false);
            object o = null;
            ArrayList childHash = null;
            while (nodeIter.MoveNext())
            {
                if (childHash == null)
                    childHash = new ArrayList(nodeIter.Count);
                o = CreateGsdObject("ExtendedChannelDiagnostic", nodeIter.Current);
                if (o == null) throw new CreationException("Object 'ExtendedChannelDiagnostic' couldn´t be created!");

                childHash.Add(o);
            }
            hash["ExtendedChannelDiagnostics"] = childHash;
        }

        /// <summary>
        /// Adds the maximum reduction ratio for isochrone mode; when nav is null the key is left
        /// null.
        /// </summary>
        protected override void PrepareRTClass3TimingProperties(XPathNavigator nav, ref Hashtable hash)
        {
            hash.Add("@MaxReductionRatioIsochroneMode", null);

            //	At first call the GSDMLv2.3 interpreters code
            base.PrepareRTClass3TimingProperties(nav, ref hash);


            if (nav != null)
            {
                String tmp = nav.GetAttribute("MaxReductionRatioIsochroneMode", String.Empty);
                if (tmp.Length != 0)
                {
                    // Stored under a key beginning with "@", as the hash consumer expects.
                    hash["@MaxReductionRatioIsochroneMode"] = XmlConvert.ToUInt32(tmp);
                }
                else
                {
                    // A missing or empty attribute gives the value 1.
                    hash["@MaxReductionRatioIsochroneMode"] = (UInt32)1;
                }
            }
        }

        /// <summary>
        /// Adds the CheckDeviceID_Allowed flag after the base data; the key is added after the base
        /// call, so the base must not have added it.
        /// </summary>
        protected override void PrepareDeviceAccessPoint(XPathNavigator nav, ref Hashtable hash)
        {
            //	At first call the GSDMLv2.3 interpreters code
            base.PrepareDeviceAccessPoint(nav, ref hash);

            //	CheckDeviceID_Allowed
            hash.Add("@IsCheckDeviceIDAllowed", null);

            String attribute = nav.GetAttribute("CheckDeviceID_Allowed", String.Empty);
            // Help.GetBool receives false as the fallback.
            hash["@IsCheckDeviceIDAllowed"] = Help.GetBool(attribute, false);
        }

        protected override void PrepareDataItem(XPathNavigator nav, ref Hashtable hash)
        {
            //	At first call the GSDMLv2.3 interpreters code
            base.PrepareDataItem(nav, ref hash);

            // The hash key is spelled differently from the XML attribute; code reading this hash
            // must use the key exactly as written here.
            hash.Add("Subordiante", null);
            String attribute = nav.GetAttribute("Subordinate", String.Empty);
            hash["Subordiante"] = Help.GetBool(attribute, false);
        }

        /// <summary>
        /// Replaces the base "Length" and "Refs" values with a layout that depends on an F_iPar_CRC
        /// child. Example: with that child present, Length is 14 and twelve RefData entries are
        /// built; without it, Length is 10 and eleven entries are built, the iPar CRC entry being
        /// skipped.
        /// </summary>
        protected override void PrepareFParameterRecordData(XPathNavigator nav, ref Hashtable hash)
        {
            //	At first call the GSDMLv2.3 interpreters code
            base.PrepareFParameterRecordData(nav, ref hash);

            XPathNodeIterator nodeIter = nav.SelectChildren("F_iPar_CRC", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            bool found = false;

            if (nodeIter.MoveNext())
            {
                found = true;
                // The indexer is used rather than Add, so this overwrites whatever value the base
                // method stored.
                hash["Length"] = (UInt32)14;
            }
            else
            {
                hash["Length"] = (UInt32)10;
            }


            // One template table is shared by every helper below; each overwrites all of its keys
            // before filling a RefData, so the helpers run strictly one after another.
            Hashtable refDataInfoTemplate = new Hashtable();
            refDataInfoTemplate.Add("DataType", null);
            refDataInfoTemplate.Add("ByteOffset", null);
            refDataInfoTemplate.Add("BitOffset", null);
            refDataInfoTemplate.Add("BitLength", null);
            refDataInfoTemplate.Add("IsChangeable", null);
            refDataInfoTemplate.Add("IsVisible", null);
            refDataInfoTemplate.Add("Name", null);
            refDataInfoTemplate.Add("NameTextID", null);
            refDataInfoTemplate.Add("Help", null);
            refDataInfoTemplate.Add("ValueGsdID", null);
            refDataInfoTemplate.Add("DefaultValue", null);
            refDataInfoTemplate.Add("Values", null);
            refDataInfoTemplate.Add("ValueType", null);

            // The list keeps the order of the calls below, which is the order the references
            // appear in "Refs".
            ArrayList childHash = new ArrayList();
            object o = PrepareFParameterRecordDataCreateRefFCheckIPar(nav, ref refDataInfoTemplate); childHash.Add(o);
            o = PrepareFParameterRecordDataCreateRefFSil(nav, ref refDataInfoTemplate); childHash.Add(o);
            o = PrepareFParameterRecordDataCreateRefFCrcLength(nav, ref refDataInfoTemplate); childHash.Add(o);
            o = PrepareFParameterRecordDataCreateRefFBlockID(nav, ref refDataInfoTemplate); childHash.Add(o);
            o = PrepareFParameterRecordDataCreateRefFParVersion(nav, ref refDataInfoTemplate); childHash.Add(o);
            o = PrepareFParameterRecordDataCreateRefFSourceAdd(nav, ref refDataInfoTemplate); childHash.Add(o);
            o = PrepareFParameterRecordDataCreateRefFDestAdd(nav, ref refDataInfoTemplate); childHash.Add(o);
            o = PrepareFParameterRecordDataCreateRefFWdTime(nav, ref refDataInfoTemplate); childHash.Add(o);
            if (found)
            {
                o = PrepareFParameterRecordDataCreateRefFiParCrc(nav, ref refDataInfoTemplate); childHash.Add(o);
            }
            o = PrepareFParameterRecordDataCreateRefFParCrc(nav, ref refDataInfoTemplate); childHash.Add(o);
            o = PrepareFParameterRecordDataCreateRefFCrcSeed(nav, ref refDataInfoTemplate); childHash.Add(o);
            o = PrepareFParameterRecordDataCreateRefFPassivation(nav, ref refDataInfoTemplate); childHash.Add(o);

            hash["Refs"] = childHash;
        }

        /// <summary>
        /// Builds the F_CRC_Seed reference as bit 6 of byte 0 with values 0 (CRC-Seed16) and 1
        /// (CRC-Seed24/32). Example: with only an F_Passivation child, the default becomes 1, only
        /// the value 1 is offered, and both changeable and visible are false because no F_CRC_Seed
        /// element sets them.
        /// </summary>
        protected virtual object PrepareFParameterRecordDataCreateRefFCrcSeed(XPathNavigator nav, ref Hashtable hash)
        {
            bool ok = true;

            hash["Name"] = "F_CRC_Seed";
            hash["NameTextID"] = "F_CRC_Seed";
            hash["DataType"] = DataTypes.GSDBit;
            hash["ByteOffset"] = (UInt32)0;
            hash["BitOffset"] = (UInt32)6;
            hash["BitLength"] = (UInt32)1;
            hash["Help"] = String.Empty;
            hash["ValueGsdID"] = String.Empty;
            hash["ValueType"] = ValueTypes.GSDConcrete;

            Hashtable tmpValueInfoTemplate = new Hashtable();
            tmpValueInfoTemplate.Add("Value", null);
            tmpValueInfoTemplate.Add("Text", null);
            tmpValueInfoTemplate.Add("TextID", null);

            ArrayList valueChildHash = new ArrayList();
            Boolean changeableParam = false;
            Boolean visibleParam = false;

            XPathNodeIterator nodeIter = nav.SelectChildren("F_CRC_Seed", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            XPathNodeIterator nodeIter2 = nav.SelectChildren("F_Passivation", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");

            Boolean foundConcreteElem = false;
            Boolean foundPassivationElem = false;
            // The mere presence of either child element switches the default and allowed set to
            // the 24/32 seed.
            if (nodeIter.MoveNext()) foundConcreteElem = true;
            if (nodeIter2.MoveNext()) foundPassivationElem = true;

            //	Default //
            byte defValue = 0x00;
            String allowedValues = "CRC-Seed16";

            if (foundConcreteElem || foundPassivationElem)
            {
                defValue = 0x01;
                allowedValues = "CRC-Seed24/32";
            }

            if (foundConcreteElem)
            {
                String tmpValue = nodeIter.Current.GetAttribute("Changeable", String.Empty);
                changeableParam = Help.GetBool(tmpValue, false);

                tmpValue = nodeIter.Current.GetAttribute("Visible", String.Empty);
                // The Visible and Changeable fallbacks differ: Visible falls back to true,
                // Changeable to false, and both apply only when the element exists.
                visibleParam = Help.GetBool(tmpValue, true);

                tmpValue = nodeIter.Current.GetAttribute("DefaultValue", String.Empty);
                // Only the exact text "CRC-Seed16" moves the default to 0; any other DefaultValue
                // keeps the 24/32 default.
                if (tmpValue.Equals("CRC-Seed16", StringComparison.Ordinal))
                    defValue = 0x00;

                //	AllowedValues
                tmpValue = nodeIter.Current.GetAttribute("AllowedValues", String.Empty);
                // An empty or missing AllowedValues keeps the allowed value chosen above.
                if (!String.IsNullOrEmpty(tmpValue))
                    allowedValues = tmpValue;
            }

            GsdObject go = null;

            // Allowed values are matched as substrings, so "CRC-Seed16 CRC-Seed24/32" produces
            // both value items, 0 then 1.
            if (allowedValues.IndexOf("CRC-Seed16", StringComparison.InvariantCulture) != -1)
            {
                go = new ValueItem();
                // The value template is reused for each item and overwritten before each Fill.
                tmpValueInfoTemplate["Value"] = (Byte)0x00;
                tmpValueInfoTemplate["Text"] = "CRC-Seed16";
                tmpValueInfoTemplate["TextID"] = "CRC-Seed16";
                ok = go.Fill(tmpValueInfoTemplate);
                if (!ok) throw new PreparationException("ValueItem couldn´t be filled with data!");

                valueChildHash.Add(go);
            }

            if (allowedValues.IndexOf("CRC-Seed24/32", StringComparison.InvariantCulture) != -1)
            {
                go = new ValueItem();
                tmpValueInfoTemplate["Value"] = (Byte)0x01;
                tmpValueInfoTemplate["Text"] = "CRC-Seed24/32";
                tmpValueInfoTemplate["TextID"] = "CRC-Seed24/32";
                //	Fill
                ok = go.Fill(tmpValueInfoTemplate);
                if (!ok) throw new PreparationException("ValueItem couldn´t be filled with data!");

                valueChildHash.Add(go);
            }

            hash["Values"] = valueChildHash;

            hash["IsChangeable"] = changeableParam;
            hash["IsVisible"] = visibleParam;
            hash["DefaultValue"] = defValue;

            //	Fill Ref
            go = new RefData();
            // The shared template now holds every key for this reference and becomes the RefData's
            // data.
            ok = go.Fill(hash);
            if (!ok) throw new PreparationException("RefData couldn´t be filled with data!");

            return go;
        }

        /// <summary>
        /// Builds the F_Passivation reference as bit 0 of byte 1 with values 0 (Device/Module) and
        /// 1 (Channel).
        /// </summary>
        protected virtual object PrepareFParameterRecordDataCreateRefFPassivation(XPathNavigator nav, ref Hashtable hash)
        {
            bool ok = true;

            hash["Name"] = "F_Passivation";
            hash["NameTextID"] = "F_Passivation";
            hash["DataType"] = DataTypes.GSDBit;
            hash["ByteOffset"] = (UInt32)1;
            hash["BitOffset"] = (UInt32)0;
            hash["BitLength"] = (UInt32)1;
            hash["Help"] = String.Empty;
            hash["ValueGsdID"] = String.Empty;
            hash["ValueType"] = ValueTypes.GSDConcrete;

            Hashtable tmpValueInfoTemplate = new Hashtable();
            tmpValueInfoTemplate.Add("Value", null);
            tmpValueInfoTemplate.Add("Text", null);
            tmpValueInfoTemplate.Add("TextID", null);

            String allowedValues = String.Empty;

            ArrayList valueChildHash = new ArrayList();
            Boolean changeableParam = false;
            Boolean visibleParam = false;
            byte defValue = 0x00;

            XPathNodeIterator nodeIter = nav.SelectChildren("F_Passivation", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");

            if (nodeIter.MoveNext())
            {
                //	Changeable
                String tmpValue2 = nodeIter.Current.GetAttribute("Changeable", String.Empty);
                changeableParam = Help.GetBool(tmpValue2, false);

                //	Visible
                tmpValue2 = nodeIter.Current.GetAttribute("Visible", String.Empty);
                visibleParam = Help.GetBool(tmpValue2, true);

                //	DefaultValue
                tmpValue2 = nodeIter.Current.GetAttribute("DefaultValue", String.Empty);
                // Only the exact text "Channel" sets the default to 1; any other or missing
                // DefaultValue leaves 0.
                if (tmpValue2.Equals("Channel", StringComparison.Ordinal))
                    defValue = 0x01;

                //	AllowedValues
                tmpValue2 = nodeIter.Current.GetAttribute("AllowedValues", String.Empty);
                // Taken as given, so an element without AllowedValues leaves an empty string.
                allowedValues = tmpValue2;
            }

            GsdObject go = null;

            // An empty allowed list offers both values; otherwise each value is offered only if
            // its text occurs as a substring. Example: AllowedValues "Channel" yields one item
            // with value 1.
            if (allowedValues.Length == 0 || allowedValues.IndexOf("Device/Module", StringComparison.Ordinal) != -1)
            {
                go = new ValueItem();
                tmpValueInfoTemplate["Value"] = (Byte)0x00;
                tmpValueInfoTemplate["Text"] = "Device/Module";
                tmpValueInfoTemplate["TextID"] = "Device/Module";
                //	Fill
                ok = go.Fill(tmpValueInfoTemplate);
                if (!ok) throw new PreparationException("ValueItem couldn´t be filled with data!");

                valueChildHash.Add(go);
            }

            if (allowedValues.Length == 0 || allowedValues.IndexOf("Channel", StringComparison.Ordinal) != -1)
            {
                go = new ValueItem();
                tmpValueInfoTemplate["Value"] = (Byte)0x01;
                tmpValueInfoTemplate["Text"] = "Channel";
                tmpValueInfoTemplate["TextID"] = "Channel";
                //	Fill
                ok = go.Fill(tmpValueInfoTemplate);
                if (!ok) throw new PreparationException("ValueItem couldn´t be filled with data!");

                valueChildHash.Add(go);
            }

            hash["Values"] = valueChildHash;

            hash["IsChangeable"] = changeableParam;
            hash["IsVisible"] = visibleParam;
            hash["DefaultValue"] = defValue;

            //	Fill Ref
            go = new RefData();
            // Fill receives the shared template, whose every key this method has just set.
            ok = go.Fill(hash);
            if (!ok) throw new PreparationException("RefData couldn´t be filled with data!");

            return go;
        }
    }
}
