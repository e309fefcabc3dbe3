/*
 * Extends BuilderV0202 for GSDML "V2.25" in three ways. It adds attribute keys to the inherited
 * Prepare steps, it builds VirtualSubmodule and AddValueDataItem objects itself in
 * CreateGsdObject, and it turns each PortSubmoduleItem under a SubmoduleList into a PortSubmodule
 * and a SubmoduleStructureElement. InitExpressions must succeed before the two creation methods
 * run, because both select nodes with the "PortSubmoduleItem" expression it compiles and stores.
 * Each creation step first lets the base build its objects and then appends the port entries; a
 * null port object raises a CreationException that stops the build.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Globalization;
using PnConfigLib.Gsd.Interpreter.Common;
using PnConfigLib.Gsd.Interpreter.Structure;

namespace PnConfigLib.Gsd.Interpreter
{
    internal class BuilderV02025 : BuilderV0202
    {

        #region Constructor
        public BuilderV02025()
        {
            SetSupportedGsdmlVersion("V2.25");
        }

        #endregion Constructor

        #region Initialisation
        /// <summary>
        /// When the base initialisation fails, the method returns false and no expression is added.
        /// An XPathException while compiling, including one raised inside the base call, also
        /// yields false.
        /// </summary>
        protected override bool InitExpressions()
        {
            bool ok = true;

            try
            {
                ok = base.InitExpressions();
                if (false == ok)
                {
                    return false;
                }

                XPathNavigator nav = (XPathNavigator)Gsd.CreateNavigator();
                // The prefixes bound here must match those in the compiled path. Without
                // SetContext, the gsddef prefix in the expression could not be resolved when the
                // expression is evaluated.
                XmlNamespaceManager nameSpaceMgr = new XmlNamespaceManager(nav.NameTable);
                nameSpaceMgr.AddNamespace("gsddef", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                nameSpaceMgr.AddNamespace("gsdbase", "http://www.profibus.com/GSDML/2003/11/Primitives");
                nameSpaceMgr.AddNamespace("gsdprim", "http://www.profibus.com/Common/2003/11/Primitives");
                nameSpaceMgr.AddNamespace("gsdxsd", "http://www.w3.org/2001/XMLSchema");
                nameSpaceMgr.AddNamespace("gsdxsi", "http://www.w3.org/2001/XMLSchema-instance");

                // The leading // matches port items in every SubmoduleList of the document, at any
                // depth.
                XPathExpression exp = nav.Compile("//gsddef:SubmoduleList/gsddef:PortSubmoduleItem");  
                exp.SetContext(nameSpaceMgr);
                Expressions.Add("PortSubmoduleItem", exp);
            }
            catch (XPathException)
            {
                ok = false;
            }

            return ok;
        }   
        #endregion Initialisation

        #region Gsd Objects

        /// <summary>
        /// Only "Submodule" and "AddValueDataItem" are built here, with "Submodule" producing a
        /// VirtualSubmodule; any other name goes to the base. Each call fills a fresh Hashtable
        /// through the Prepare step and passes it to Fill. A false result or a PreparationException
        /// makes the method return null instead of throwing. This includes an exception from the
        /// base path, because that call runs inside the try.
        /// </summary>
        protected override object CreateGsdObject(string name, XPathNavigator nav)
        {
            System.Collections.Hashtable hash = new System.Collections.Hashtable();
            GsdObject gsdObj = null;
            try
            {
                switch (name)
                {
                    case "Submodule":
                        PrepareVirtualSubmodule(nav, ref hash);
                        gsdObj = new  VirtualSubmodule();
                        break;
                    case "AddValueDataItem":
                        PrepareAddValueDataItem(nav, ref hash);
                        gsdObj = new AddValueDataItem();
                        break;
                }

                if (gsdObj != null)
                {
                    bool ok = gsdObj.Fill(hash);
                    if (false == ok)
                        throw new PreparationException(name + " couldn't be filled with data!");
                }
                else
                    return base.CreateGsdObject(name, nav);
            }
            catch (PreparationException)
            {
                gsdObj = null;
            }
            return gsdObj;
        }

        #endregion Gsd Objects

        #region Preparation part

        protected override void PrepareInterfaceSubmodule(System.Xml.XPath.XPathNavigator nav, ref System.Collections.Hashtable hash)
        {
            hash.Add("ParameterizationDisallowed", null);
            hash.Add("GsdID", null);
            hash.Add("Writeable_IM_Records", null);
            hash.Add("MulticastBoundarySupported", null);
            hash.Add("DelayMeasurementSupported", null);
            hash.Add("AdditionalMrpProtocolsSupported", null);

            base.PrepareInterfaceSubmodule(nav, ref hash);

            // GsdID comes from the element's ID attribute and stays null when the attribute is
            // empty.
            string s = nav.GetAttribute("ID", string.Empty);
            if (false == string.IsNullOrEmpty(s))
            {
                hash["GsdID"] = s;
            }

            s = nav.GetAttribute("ParameterizationDisallowed", string.Empty);
            hash["ParameterizationDisallowed"] = Help.GetBool(s, false);

            s = nav.GetAttribute("MulticastBoundarySupported", string.Empty);            
                hash["MulticastBoundarySupported"] = Help.GetBool(s, false);

            s = nav.GetAttribute("DelayMeasurementSupported", string.Empty);
                hash["DelayMeasurementSupported"] = Help.GetBool(s, false);
            

            // Writeable_IM_Records is parsed as a list of unsigned values, and only when the
            // attribute is present.
            s = nav.GetAttribute("Writeable_IM_Records", string.Empty);
            if (false == string.IsNullOrEmpty(s))
            {
                hash["Writeable_IM_Records"] = ValueListHelper.SeparateUnsignedValueList(s);
            }

            // Only the first MediaRedundancy child is read. AdditionalMrpProtocolsSupported stays
            // null unless its attribute is present. MrpdSupported and MrtSupported have no
            // placeholder: they are written only when the element exists, so without it those keys
            // are absent, not null.
            System.Xml.XPath.XPathNodeIterator xNode2 =
                nav.SelectChildren("MediaRedundancy", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            if (xNode2.MoveNext())
            {
                s = xNode2.Current.GetAttribute("AdditionalProtocolsSupported", string.Empty);

                if (false == string.IsNullOrEmpty(s))
                {
                    hash["AdditionalMrpProtocolsSupported"] = Help.GetBool(s, false);
                }

                s = xNode2.Current.GetAttribute("MRPD_Supported", string.Empty);
                hash["MrpdSupported"] = Help.GetBool(s, false);
				
                s = xNode2.Current.GetAttribute("MRT_Supported", string.Empty);
                hash["MrtSupported"] = Help.GetBool(s, false);
            }


            xNode2 =
                nav.SelectChildren("SynchronisationMode", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            // PeerToPeerJitter also has no placeholder. uint.Parse with the invariant culture
            // throws for non-numeric or out-of-range text; for example, "250" gives 250, but "-1"
            // throws.
            if (xNode2.MoveNext())
            {
                s = xNode2.Current.GetAttribute("PeerToPeerJitter", string.Empty);
                if (false == string.IsNullOrEmpty(s))
                {
                    hash["PeerToPeerJitter"] = uint.Parse(s, CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// No GsdID placeholder is registered here, and the entry is written only for a non-empty
        /// ID attribute. CreatePhysicalSubmodules later keys each port by the GsdID of the built
        /// object.
        /// </summary>
        protected override void PreparePortSubmodule(System.Xml.XPath.XPathNavigator nav, ref System.Collections.Hashtable hash)
        {
            hash.Add("ParameterizationDisallowed", null);
            hash.Add("Writeable_IM_Records", null);
            hash.Add("CheckMAUTypeSupported", null);

            base.PreparePortSubmodule(nav, ref hash);

            string s = nav.GetAttribute("ID", string.Empty);
            if (false == string.IsNullOrEmpty(s))
            {
                hash["GsdID"] = s;
            }

            s = nav.GetAttribute("ParameterizationDisallowed", string.Empty);
            hash["ParameterizationDisallowed"] = Help.GetBool(s, false);

            // CheckMAUTypeSupported stays null when the attribute is absent, unlike
            // ParameterizationDisallowed, which is assigned unconditionally.
            s = nav.GetAttribute("CheckMAUTypeSupported", string.Empty);
            if (false == string.IsNullOrEmpty(s))
                hash["CheckMAUTypeSupported"] = Help.GetBool(s, false);

            s = nav.GetAttribute("Writeable_IM_Records", string.Empty);
            if (false == string.IsNullOrEmpty(s))
            {
                hash["Writeable_IM_Records"] = ValueListHelper.SeparateUnsignedValueList(s);
            }
        }

        #region TimingProperties
        /// <summary>
        /// Both timing overrides add PreferredSendClock after the base step. It stays null when the
        /// node is null or the attribute is absent, and XmlConvert.ToUInt32 throws on non-numeric
        /// text.
        /// </summary>
        protected override void PrepareTimingProperties(System.Xml.XPath.XPathNavigator nav, ref System.Collections.Hashtable hash)
        {
            hash.Add("PreferredSendClock", null);

            base.PrepareTimingProperties(nav, ref hash);
            if (null != nav)
            {
                string s = nav.GetAttribute("PreferredSendClock", string.Empty);
                if (false == string.IsNullOrEmpty(s))
                {
                    hash["PreferredSendClock"] = System.Xml.XmlConvert.ToUInt32(s);
                }
            }
        }

        protected override void PrepareRTClass3TimingProperties(System.Xml.XPath.XPathNavigator nav, ref System.Collections.Hashtable hash)
        {
            hash.Add("PreferredSendClock", null);

            base.PrepareRTClass3TimingProperties(nav, ref hash);
            if (null != nav)
            {
                string s = nav.GetAttribute("PreferredSendClock", string.Empty);
                if (s.Length != 0)
                {
                    hash["PreferredSendClock"] = System.Xml.XmlConvert.ToUInt32(s);
                }

            }
        }
        #endregion TimingProperties

        /// <summary>
        /// NumberOfAR defaults to 1 when the attribute is absent. It stays null when the node
        /// itself is null, because the default is applied only inside the null check.
        /// </summary>
        protected override void PrepareApplicationRelations(System.Xml.XPath.XPathNavigator nav, ref System.Collections.Hashtable hash)
        {
            hash.Add("NumberOfAR", null);

            base.PrepareApplicationRelations(nav, ref hash);


            if (null != nav)
            {


                string s = nav.GetAttribute("NumberOfAR", string.Empty);
                if (string.IsNullOrEmpty(s))
                {
                    hash["NumberOfAR"] = 1u;
                }
                else
                {
                    hash["NumberOfAR"] = System.Xml.XmlConvert.ToUInt32(s);
                }

            }
        }

        /// <summary>
        /// The three sharing flags are set to false when their attributes are absent. WebServer is
        /// stored as raw text, only when present, with no placeholder.
        /// </summary>
        protected override void PrepareDeviceAccessPoint(System.Xml.XPath.XPathNavigator nav, ref System.Collections.Hashtable hash)
        {
            hash.Add("SharedDeviceSupported", null);
            hash.Add("SharedInputSupported", null);
            hash.Add("DeviceAccessSupported", null);

            base.PrepareDeviceAccessPoint(nav, ref hash);
            string s = nav.GetAttribute("SharedDeviceSupported", string.Empty);
                        if (false == string.IsNullOrEmpty(s))
            {
                hash["SharedDeviceSupported"] = Help.GetBool(s, false);
            }
            else
            {
                hash["SharedDeviceSupported"] = false;
            }
            
            
            s = nav.GetAttribute("SharedInputSupported", string.Empty);
            if (false == string.IsNullOrEmpty(s))
            {
                hash["SharedInputSupported"] = Help.GetBool(s, false);
            }
            else{
                hash["SharedInputSupported"] = false;
            }


            s = nav.GetAttribute("DeviceAccessSupported", string.Empty);
            if (false == string.IsNullOrEmpty(s))
            {
                hash["DeviceAccessSupported"] = Help.GetBool(s, false);
            }
            else{
                hash["DeviceAccessSupported"] = false;
            }
           
            s = nav.GetAttribute("WebServer", string.Empty);
            if (false == string.IsNullOrEmpty(s))
            {
                hash["WebServer"] = s;
            }

        }

        /// <summary>
        /// When MaxTotalDataLength is absent, it copies MaxDataLength; for example, MaxDataLength
        /// 1440 with no attribute gives 1440. The unboxing cast requires the base step to have
        /// stored a UInt32 under MaxDataLength; a null or another boxed type there makes the cast
        /// throw.
        /// </summary>
        protected override void PrepareIOConfigData(System.Xml.XPath.XPathNavigator nav, ref System.Collections.Hashtable hash)
        {
            hash.Add("MaxTotalDataLength", null);
            base.PrepareIOConfigData(nav,ref hash);

            string  s = nav.GetAttribute("MaxTotalDataLength", string.Empty);
            if (string.IsNullOrEmpty(s))
            {
                hash["MaxTotalDataLength"] = (UInt32)hash["MaxDataLength"];
            }
            else
            {
                hash["MaxTotalDataLength"] = System.Xml.XmlConvert.ToUInt32(s);
            }
       
        }

        /// <summary>
        /// SupportedSubstitutionModes stays null unless the attribute is present.
        /// PROFIenergySupported becomes true when at least one PROFIenergy child exists, and
        /// otherwise stays null, not false.
        /// </summary>
        protected override void PrepareVirtualSubmodule(System.Xml.XPath.XPathNavigator nav, ref System.Collections.Hashtable hash)
        {
            hash.Add("PROFIenergySupported", null);
            hash.Add("SupportedSubstitutionModes", null);
            base.PrepareVirtualSubmodule(nav, ref hash);

            string s = nav.GetAttribute("SupportedSubstitutionModes", string.Empty);
            if (false == string.IsNullOrEmpty(s))
            {
                hash["SupportedSubstitutionModes"] = ValueListHelper.SeparateUnsignedValueList(s);
            }

            XPathNodeIterator xNode =
                nav.SelectChildren("PROFIenergy", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            if (xNode.MoveNext())
            {
                hash["PROFIenergySupported"] = true;
            }
        }


        #endregion Preparation part

        #region SubElements

        /// <summary>
        /// Runs after the base has created its physical submodules and needs the
        /// "PortSubmoduleItem" expression from InitExpressions. "PortSubmodule" is not in this
        /// class's CreateGsdObject switch, so the base builds each port. Ports are keyed by their
        /// GsdID after Help.CollapseWhitespace. A null result throws a CreationException at that
        /// port, leaving ports added earlier in the store.
        /// </summary>
        protected override void CreatePhysicalSubmodules()
        {
            base.CreatePhysicalSubmodules();

            XPathNavigator nav = null;
            XPathNodeIterator xNode = null;

            nav = (XPathNavigator)Gsd.CreateNavigator();
            xNode = nav.Select((XPathExpression)(Expressions["PortSubmoduleItem"]));

            while (xNode.MoveNext())
            {
                string tmpStr = "PortSubmodule";
                PortSubmodule append = (PortSubmodule)CreateGsdObject(tmpStr, xNode.Current);
                if (null != append)
                {
                    CStore.PluggablePortsubmodules.Add(Help.CollapseWhitespace(append.GsdID), append);
                }
                else throw (new CreationException("Object '" + tmpStr + "' couldn't be created!"));
            }
        }

        #endregion SubElements

        #region SubmoduleStructure
        /// <summary>
        /// SubmoduleItem nodes are marked as "Submodule" and PortSubmoduleItem nodes as "Port"; any
        /// other element leaves SubmoduleType null. The base override of this method is not called;
        /// PrepareStructureElement fills the remaining keys directly.
        /// </summary>
        protected override void PrepareSubmoduleStructureElement(System.Xml.XPath.XPathNavigator nav, ref System.Collections.Hashtable hash)
        {
            hash.Add("SubmoduleType", null);

            if (nav.LocalName == "SubmoduleItem")
            {
                hash["SubmoduleType"] = "Submodule";
            }
            else if (nav.LocalName == "PortSubmoduleItem")
            {
                hash["SubmoduleType"] = "Port";
            }

            PrepareStructureElement(nav, ref hash);

        }

        /// <summary>
        /// Appends one SubmoduleStructureElement per port item to SStore.PhysicalSubmodules, after
        /// the base elements. Unlike the port store, this key is the GsdID used without collapsing
        /// whitespace.
        /// </summary>
        protected override void CreateSubmoduleStructureElements()
        {
            base.CreateSubmoduleStructureElements();

            XPathNavigator nav = null;
            XPathNodeIterator xNode = null;

            nav = (XPathNavigator)Gsd.CreateNavigator();
            xNode = nav.Select((XPathExpression)(Expressions["PortSubmoduleItem"]));

            // With no port items, the method returns as soon as the base elements are built.
            if (0 == xNode.Count) //there are no ports
                return;

            while (xNode.MoveNext())
            {
                string tmpStr = "SubmoduleStructureElement";
                SubmoduleStructureElement append = (SubmoduleStructureElement)CreateGsdObject(tmpStr, xNode.Current);
                if (null != append)
                {
                    SStore.PhysicalSubmodules.Add(append.GsdID, append);
                }
                else
                    throw (new CreationException("Object '" + tmpStr + "' couldn't be created!"));
            }
        }
        #endregion SubmoduleStructure
    }
}
