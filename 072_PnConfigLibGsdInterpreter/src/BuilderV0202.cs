/*
 * Extends the parsing inherited from BuilderV0201 for GSDML "V2.2" files by overriding its Prepare
 * steps, each of which fills a Hashtable of attribute values that is later passed to a GSD
 * object's Fill. Each override follows the same order: register its new keys with null values, let
 * the base method fill the older keys, then read its own attributes from the given XML node and
 * overwrite the placeholders. A key left null means the attribute was absent and no default
 * applies. Hashtable.Add throws on a duplicate key, so a key registered here must not also be
 * added at a base level.
 */
namespace PnConfigLib.Gsd.Interpreter
{
    internal class BuilderV0202 : BuilderV0201
    {

        #region Constructor
        public BuilderV0202()
        {
            SetSupportedGsdmlVersion("V2.2");
        }
        #endregion Constructor

        #region Preparation part

        protected override void PrepareInterfaceSubmodule(System.Xml.XPath.XPathNavigator nav, ref System.Collections.Hashtable hash)
        {
            System.Xml.XPath.XPathNodeIterator xNode2 = null;

            // The placeholders go in before the base call so each key exists even when its
            // attribute or element is missing.
            hash.Add("SupportedSyncProtocols", null);
            hash.Add("DCPBoundarySupported", null);
            hash.Add("PTPBoundarySupported", null);
            hash.Add("DCP_HelloSupported", null);
            hash.Add("IsochroneModeInRT_Classes", null);

            base.PrepareInterfaceSubmodule(nav, ref hash);

            // Each boolean attribute is read with false passed as the fallback for an absent
            // attribute.
            string s = nav.GetAttribute("DCP_BoundarySupported", string.Empty);
            hash["DCPBoundarySupported"] = Help.GetBool(s, false);

            s = nav.GetAttribute("PTP_BoundarySupported", string.Empty);
            hash["PTPBoundarySupported"] = Help.GetBool(s, false);

            s = nav.GetAttribute("DCP_HelloSupported", string.Empty);
            hash["DCP_HelloSupported"] = Help.GetBool(s, false);

            // This entry stays null when the attribute is missing; otherwise the token list from
            // Help.SeparateTokenList replaces the placeholder.
            s = nav.GetAttribute("IsochroneModeInRT_Classes", string.Empty);
            if (false == string.IsNullOrEmpty(s))
            {
                hash["IsochroneModeInRT_Classes"] = Help.SeparateTokenList(s);
            }

            // Only the first SynchronisationMode child in the GSDML DeviceProfile namespace is
            // read. With no such child, or with an empty SupportedSyncProtocols attribute, the
            // entry stays null.
            xNode2 =
                nav.SelectChildren("SynchronisationMode", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            if (xNode2.MoveNext())
            {
                s = xNode2.Current.GetAttribute("SupportedSyncProtocols", string.Empty);

                if (false == string.IsNullOrEmpty(s))
                {
                    hash["SupportedSyncProtocols"] = Help.SeparateTokenList(s);
                }
            }
        }

        protected override void PrepareDeviceAccessPoint(System.Xml.XPath.XPathNavigator nav, ref System.Collections.Hashtable hash)
        {
            hash.Add("MaxSupportedRecordSize", null);
            hash.Add("ParameterizationSpeedupSupported", null);
            hash.Add("NameOfStationNotTransferable", null);
            hash.Add("PowerOnToCommReady", null);

            base.PrepareDeviceAccessPoint(nav, ref hash);
            // A missing attribute falls back to 4068. XmlConvert.ToUInt32 throws a FormatException
            // for non-numeric text and an OverflowException for values outside 0 to 4294967295.
            string s = nav.GetAttribute("MaxSupportedRecordSize", string.Empty);
            if (false == string.IsNullOrEmpty(s))
            {
                hash["MaxSupportedRecordSize"] = System.Xml.XmlConvert.ToUInt32(s);
            }
            else
            {
                hash["MaxSupportedRecordSize"] = 4068u;
            }

            s = nav.GetAttribute("PowerOnToCommReady", string.Empty);
            if (false == string.IsNullOrEmpty(s))
            {
                hash["PowerOnToCommReady"] = System.Xml.XmlConvert.ToUInt32(s);
            }
            else
            {
                hash["PowerOnToCommReady"] = 0u;
            }

            s = nav.GetAttribute("ParameterizationSpeedupSupported", string.Empty);
            hash["ParameterizationSpeedupSupported"] = Help.GetBool(s, false);

            s = nav.GetAttribute("NameOfStationNotTransferable", string.Empty);
            hash["NameOfStationNotTransferable"] = Help.GetBool(s, false);
        }

        protected override void  PrepareIOData(System.Xml.XPath.XPathNavigator nav, ref System.Collections.Hashtable hash)
        {
            hash.Add("FIOStructureDescVersion", null);


            base.PrepareIOData(nav, ref hash);

            // The attribute name F_IO_StructureDescVersion differs from the key
            // FIOStructureDescVersion. No attribute gives 1u, and "2" gives 2u.
            string s = nav.GetAttribute("F_IO_StructureDescVersion", string.Empty);
            if (string.IsNullOrEmpty(s))
            {
                hash["FIOStructureDescVersion"] = 1u;
            }
            else
            {
                hash["FIOStructureDescVersion"] = System.Xml.XmlConvert.ToUInt32(s);
            }
        }

        #region TimingProperties
        /// <summary>
        /// The base method is not called here. With a null node both ratio keys stay null and no
        /// ReductionRatio entry is written.
        /// </summary>
        protected override void PrepareTimingPropertiesReductionRatios(System.Xml.XPath.XPathNavigator nav, ref System.Collections.Hashtable hash)
        {
            hash.Add("ReductionRatioPow2", null);
            hash.Add("ReductionRatioNonPow2", null);

            if (null != nav)
            {
                string s = nav.GetAttribute("ReductionRatioPow2", string.Empty);
                // XPathNavigator.GetAttribute returns an empty string for a missing attribute, so
                // the Length check tests whether the attribute is present.
                if (s.Length != 0)
                {
                    hash["ReductionRatioPow2"] = ValueListHelper.SeparateUnsignedValueList(s);
                }

                s = nav.GetAttribute("ReductionRatioNonPow2", string.Empty);
                if (s.Length != 0)
                {
                    hash["ReductionRatioNonPow2"] = ValueListHelper.SeparateUnsignedValueList(s);
                }

                // ReductionRatio gets a default only when neither Pow2 nor NonPow2 is given. In
                // that case a missing ReductionRatio is built from
                // Attributes.DefaultReductionRatio, with its first element as the text and the
                // whole array as the second argument. When either specific list is present,
                // ReductionRatio is written only if its own attribute exists. The key has no
                // placeholder, so otherwise it is absent rather than null.
                if (string.Empty == nav.GetAttribute("ReductionRatioPow2", string.Empty)
                    && string.Empty == nav.GetAttribute("ReductionRatioNonPow2", string.Empty))
                {
                    s = nav.GetAttribute("ReductionRatio", string.Empty);
                    if (s.Length == 0)
                    {
                        s = Attributes.DefaultReductionRatio.GetValue(0).ToString();
                        hash["ReductionRatio"] = ValueListHelper.SeparateUnsignedValueList(s, Attributes.DefaultReductionRatio);
                    }
                    else
                        hash["ReductionRatio"] = ValueListHelper.SeparateUnsignedValueList(s);
                }
                else
                {
                    s = nav.GetAttribute("ReductionRatio", string.Empty);
                    if (false == string.IsNullOrEmpty(s))
                    {
                        hash["ReductionRatio"] = ValueListHelper.SeparateUnsignedValueList(s);
                    }
                }
            }
        }
        #endregion TimingProperties

        protected override void PrepareApplicationRelations(System.Xml.XPath.XPathNavigator nav, ref System.Collections.Hashtable hash)
        {
           // The key keeps its leading @ as written. With a null node the flag is stored as false
           // rather than left null.
           hash.Add("@PullModuleAlarmSupported", null);

           base.PrepareApplicationRelations(nav, ref hash);

            if (nav != null)
            {
                string s = nav.GetAttribute("PullModuleAlarmSupported", string.Empty);
                hash["@PullModuleAlarmSupported"] = Help.GetBool(s, false);
            }
            else
            {
                hash["@PullModuleAlarmSupported"] = false;
            }
        }
        #endregion Preparation part
    }
}
