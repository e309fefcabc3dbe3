/*
 * Validates a GSDML device description held as an XDocument by running a list of numbered rule
 * checks against it. RegisterChecks fills Checks with hex ids, and ProcessRegisteredChecks removes
 * the deregistered ids. It then builds lookup dictionaries linking ports, submodules and modules
 * to device access points, and invokes each instance method named CheckCN_<id> through reflection,
 * ANDing their boolean results. The checks share the document, the namespace manager, the report
 * store and the Context stack used by GetValidationXPath. Gsd, Nsmgr and NamespaceGsdDef must be
 * set before processing starts. Both public Check overloads hand over to InternalCheck.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Xml.Schema;
using System.IO;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Specialized;
using System.Reflection;
using System.Text;
using System.Globalization;
using System.Resources;
using System.Linq;

namespace PnConfigLib.Gsd.Interpreter.Checker
{
    /// checks all rules related to the namespace urn:http://www.profibus.com/GSDML/2003/11/DeviceProfile
    internal partial class CheckerV0100 : ICheckerObject
    {
        /// <summary>
        ///  This visibility is required because the GSDML-V2.x derived class modifies the supported GSDML version.
        /// </summary>
        private string m_SupportedGsdmlVersion;
        /// <summary>
        /// Filled only by SetFileNameGsdmlVersion with the version text matched from the file name
        /// or schema location, such as "V1.0"; it is null before that call and empty when nothing
        /// matched.
        /// </summary>
        private string m_FileNameGsdmlVersion;
        /// <summary>
        /// Each SetSupportedGsdmlVersion call appends here, so a derived constructor that calls it
        /// again after the base constructor leaves both "V1.0" and its own version in the list, in
        /// call order.
        /// </summary>
        protected List<string> AllExistingGsdmlVersions;

        /// contains a list of (xml node xpath expression = validation rule) mappings.
        /// it is the list of rules which must be applied against a particular gsd. 
        private IList<string> m_Checks;
        /// <summary>
        /// Check ids that ProcessRegisteredChecks removes from Checks before running them;
        /// AddDeregisteredChecks creates and fills this list.
        /// </summary>
        private IList<string> m_DeregisteredChecks;

        // this XDocument is the document we run over and check.
        // This has been introduced as a private member variable to save the copy steps otherwise necessary when just processing with static functions.
        private XDocument m_Gsd;

        // stores all the convetion violations which may occur during checking process.
        // saves to store conventioin violations
        private ReportStore m_ReportStore;
        // this XmlNamespaceManager object is used to evaluate the xpath expression against XDocument 
        private XmlNamespaceManager m_Nsmgr;
        // contains the runtime parameter passed as argument to this checker
        private IDictionary<string, string> m_CheckParameter;

        // a collection of predefined namespace prefixes
        private IDictionary<string, string> m_Namespaces;

        /// <summary>
        /// All Value attributes in this member represent list values (comma separated list only!).
        /// </summary>
        private IDictionary<string, string> m_CacheContent;
        /// <summary>
        /// Empty until the schema-path overload of Check stores the caller's path here.
        /// </summary>
        private string m_SchemaPath;
        /// <summary>
        /// Set to true only by the schema-path overload of Check, and never reset on this instance.
        /// </summary>
        private bool m_UseExternalSchemaPath;

        // needed to shortcut xpath where technically possible.
        // example: checks for IOxy/VendorID would need xpath gsdprim:td[@gsdPrim:Id="IOxy"]/Attribute::VendorID.
        // this is rather complicated regarding nsmgr and time consuming. 
        // instead we can use //@Id="IOxy"/VendorID, if we can assure that //@Id is unique. (//* is faster than //@*)
        // This is the case for IO system or IO supervisor, but not in general. The important point here is that there exists a context 
        // which has been validated prior to this check.
        private Stack m_Context;

        // needed to determine if one xml parse error occured
        private ValidationEventArgs m_ValidationEventArgs;

        /// <summary>
        /// These maps are filled by GenerateDictionariesForFastAccess. XElement keys compare by
        /// reference, so two identical-looking elements are separate keys. The maps are never
        /// cleared and several entries are added with Add, which throws on a repeated key. The
        /// build therefore works once per instance.
        /// </summary>
        protected Dictionary<XElement, IList<XElement>> PortToDapDictionary = new Dictionary<XElement, IList<XElement>>();
        /// <summary>
        /// Reverse of PortToDapDictionary: each DeviceAccessPointItem maps to every port it owns or
        /// can reach, without duplicates.
        /// </summary>
        protected Dictionary<XElement, IList<XElement>> DapToPortDictionary = new Dictionary<XElement, IList<XElement>>();
        protected Dictionary<XElement, IList<XElement>> SubmoduleToDapDictionary = new Dictionary<XElement, IList<XElement>>();
        protected Dictionary<XElement, IList<XElement>> DapToSubmoduleDictionary = new Dictionary<XElement, IList<XElement>>();
        /// <summary>
        /// This map and the next three key elements by their normalised ID attribute. The first
        /// element with a given ID wins, and elements without an ID are left out.
        /// </summary>
        protected Dictionary<string, XElement> PluggablePortSubmoduleItems = new Dictionary<string, XElement>();
        protected Dictionary<string, XElement> PluggableSubmoduleItems = new Dictionary<string, XElement>();
        protected Dictionary<string, XElement> PluggableModuleItems = new Dictionary<string, XElement>();
        protected Dictionary<string, XElement> ValueItems = new Dictionary<string, XElement>();
        /// <summary>
        /// Keyed by the ModuleItemRef element, not the module it targets, so two references to one
        /// module get separate entries.
        /// </summary>
        protected Dictionary<XElement, IList<XElement>> ModuleRefToFixedPortDictionary = new Dictionary<XElement, IList<XElement>>();
        protected Dictionary<XElement, IList<XElement>> ModuleRefToPluggablePortDictionary = new Dictionary<XElement, IList<XElement>>();
        protected Dictionary<XElement, IList<XElement>> ModuleRefToSubmoduleDictionary = new Dictionary<XElement, IList<XElement>>();
        protected Dictionary<uint, SlotInfo> SlotToSlotUsage = new Dictionary<uint, SlotInfo>();
        protected Dictionary<uint, IList<XElement>> SlotAsAllowedValue = new Dictionary<uint, IList<XElement>>();
        protected Dictionary<string, IList<string>> AttributeTokenDictionary = new Dictionary<string, IList<string>>();
        protected Dictionary<string, string> AttributeValueListDictionary = new Dictionary<string, string>();

        /// <summary>
        /// This constructor sets the m_SupportedGsdmlVersin field value. 
        /// For GSDML-V2.x it must be overriden with the appropriate version in the deriates constructor.
        /// </summary>
        public CheckerV0100()
        {
            // Starts empty so that a checker used only through the stream-and-arguments overload
            // of Check still has a non-null schema path.
            m_SchemaPath = string.Empty;
            AllExistingGsdmlVersions = new List<string>();
            // Sets the version, appends it to AllExistingGsdmlVersions and creates a fresh
            // ValueListHelper; derived constructors call it again to replace the version.
            SetSupportedGsdmlVersion("V1.0");
        }

        protected virtual XDocument Gsd
        {
            get { return m_Gsd; }
            set { m_Gsd = value; }
        }

        protected virtual ReportStore Store
        {
            get { return m_ReportStore; }
            set { m_ReportStore = value; }
        }

        protected virtual XmlNamespaceManager Nsmgr
        {
            get { return m_Nsmgr; }
            set { m_Nsmgr = value; }
        }

        protected IList<string> Checks
        {
            get { return m_Checks; }
            set { m_Checks = value; }
        }

        protected virtual IList<string> DeregisteredChecks
        {
            get { return m_DeregisteredChecks; }
            set { m_DeregisteredChecks = value; }
        }

        protected virtual Stack Context
        {
            get { return m_Context; }
            set { m_Context = value; }
        }


        protected virtual ValidationEventArgs ValidationEventArgs
        {
            get { return m_ValidationEventArgs; }
            set { m_ValidationEventArgs = value; }
        }

        /// <summary>
        /// The IDictionary object which contains key-value pairs of passed in arguments.
        /// </summary>
        protected virtual IDictionary<string, string> CheckParameter
        {
            get
            {
                // Created lazily so readers such as SetFileNameGsdmlVersion can call ContainsKey
                // without a null check, even when no arguments were ever passed in.
                if (this.m_CheckParameter == null)
                    this.m_CheckParameter = new Dictionary<string, string>();
                return this.m_CheckParameter;
            }
            set { this.m_CheckParameter = value; }
        }

        protected virtual IDictionary<string, string> Namespaces
        {
            get { return this.m_Namespaces; }
            set { this.m_Namespaces = value; }
        }

        protected virtual XNamespace NamespaceGsdDef
        {
            // Namespace used to build element names in GenerateDictionariesForFastAccess; it has
            // to be set before that method runs.
            get;
            set;
        }

        protected virtual IDictionary<string, string> CacheContent
        {
            get { return m_CacheContent; }
            set { m_CacheContent = value; }
        }


        /// <summary>
        /// Stores the value list in all supported versions
        /// </summary>
        protected List<string> AllExistinggsdmlVersions { get { return this.AllExistingGsdmlVersions; } }

        /// <summary>
        /// Provides services for value list of gsdml v1.0 checks
        /// </summary>
        protected ValueListHelper ValueListHelper { get; set; }

        public virtual string FileNameGsdmlVersion
        {
            // Has no setter; its value comes from SetFileNameGsdmlVersion, so it is null until
            // that method has run.
            get { return m_FileNameGsdmlVersion; }
        }

        /// <summary>
        /// The GsdrtWarning truncated
        /// </summary>
        protected virtual GSDI.ReportTypes ReportType_0X000100093
        {
            // Each ReportType_ property gives the severity used for one report number. Because
            // they are virtual, a derived checker can raise or lower a severity without changing
            // the check that reports it.
            get { return GSDI.ReportTypes.GsdrtWarning; }
        }

        /// <summary>
        /// The GsdrtWarning for data out is truncated
        /// </summary>
        protected virtual GSDI.ReportTypes ReportType_0X000100181
        {
            get { return GSDI.ReportTypes.GsdrtWarning; }
        }

        /// <summary>
        /// The GsdrtMinorError alarm modes
        /// </summary>
        protected virtual GSDI.ReportTypes ReportType_0X00010020
        {
            get { return GSDI.ReportTypes.GsdrtMinorError; }
        }

        /// <summary>
        /// The GsdrtWarning default values
        /// </summary>
        protected virtual GSDI.ReportTypes ReportType_0X000100132
        {
            get { return GSDI.ReportTypes.GsdrtWarning; }
        }


        /// <summary>
        /// The GsdrtMinorError duplicated gsd item
        /// </summary>
        protected virtual GSDI.ReportTypes ReportType_0X00010015
        {
            get { return GSDI.ReportTypes.GsdrtMinorError; }
        }


        /// <summary>
        /// The GsdrtWarning Module number parameters
        /// </summary>
        protected virtual GSDI.ReportTypes ReportType_0X000100161
        {
            get { return GSDI.ReportTypes.GsdrtWarning; }
        }


        /// <summary>
        /// The GsdrtMinorError Valid
        /// </summary>
        protected virtual GSDI.ReportTypes ReportType_0X000100166
        {
            get { return GSDI.ReportTypes.GsdrtMinorError; }
        }

        /// <summary>
        /// The GsdrtMinorError Dependency
        /// </summary>
        protected virtual GSDI.ReportTypes ReportType_0X00010022
        {
            get { return GSDI.ReportTypes.GsdrtMinorError; }
        }

        /// <summary>
        /// The GsdrtWarning BitOffset
        /// </summary>
        protected virtual GSDI.ReportTypes ReportType_0X00010026
        {
            get { return GSDI.ReportTypes.GsdrtWarning; }
        }

        /// <summary>
        /// The GsdrtMinorError InfoText
        /// </summary>
        protected virtual GSDI.ReportTypes ReportType_0X0001002C
        {
            get { return GSDI.ReportTypes.GsdrtMinorError; }
        }

        /// <summary>
        /// The GsdrtWarning AllowedValues
        /// </summary>
        protected virtual GSDI.ReportTypes ReportType_0X0001002D
        {
            get { return GSDI.ReportTypes.GsdrtWarning; }
        }


        /// <summary>
        /// The GsdrtMinorError SubmoduleIdentNumber
        /// </summary>
        protected virtual GSDI.ReportTypes ReportType_0X000100302
        {
            get { return GSDI.ReportTypes.GsdrtMinorError; }
        }


        /// <summary>
        /// The GsdrtWarning unknown DS0 record index
        /// </summary>
        protected virtual GSDI.ReportTypes ReportType_0X00010034
        {
            get { return GSDI.ReportTypes.GsdrtWarning; }
        }

        /// <summary>
        /// Xpath representation for checking Datatype VisibleString and OctetString and corresponding LengthRefID attribute value.
        /// </summary>
        protected virtual string DataTypesRequiresLength
        {
            get
            {
                // A bare XPath predicate meant to be inserted inside larger expressions; a derived
                // checker can override it to widen the list of data types that need a length.
                return "(@DataType='VisibleString' or @DataType='OctetString')";
            }
        }

        /// <summary>
        /// This method sets the GSDML version for classes V01xx and all deriates.
        /// Overrides are not allowed!
        /// </summary>
        protected void SetSupportedGsdmlVersion(string version)
        {
            m_SupportedGsdmlVersion = version;
            AllExistingGsdmlVersions.Add(version);
            // A new helper replaces any earlier one on each call, so the helper always belongs to
            // the most recently set version.
            this.ValueListHelper = new ValueListHelper();
        }

        /// <summary>
        /// This method examines GSDML-V1.0 first.
        /// </summary>
        protected void SetFileNameGsdmlVersion()
        {
            // The version is looked for first in the GsdName argument, then in the schemaLocation
            // attribute of the root element, and stays empty if neither matches.
            string gsdName = string.Empty;
            string fileNameVersion = string.Empty;
            // Captures a "V", digits, a dot and optional digits after a hyphen; for
            // "GSDML-V2.3-ACME-DEVICE.XML" group 1 is "V2.3", and "GSDML-V2.-X" would give "V2.".
            string regexPattern = @"-(V\d+\.\d*)";

            if (CheckParameter.ContainsKey("GsdName") && CheckParameter["GsdName"] != null)
                gsdName = CheckParameter["GsdName"];

            if (gsdName.Length > 0)
            {
                // The name is upper-cased first, so "gsdml-v1.0-x.xml" also matches and yields
                // "V1.0". Only the first match counts, and a failed match gives an empty group
                // value, not null.
                Match mat = Regex.Match(gsdName.ToUpperInvariant(), regexPattern);
                fileNameVersion = mat.Groups[1].ToString();
            }

            if (string.IsNullOrEmpty(fileNameVersion))
            {
                // Fallback when the name held no version. XPathEvaluate returns a node-set as a
                // plain IEnumerable, which is cast to attributes; Nsmgr must resolve the gsddef
                // and gsdxsi prefixes, the ones InitNamespaces lists.
                IEnumerable<XAttribute> result = ((IEnumerable)this.Gsd.XPathEvaluate("/gsddef:ISO15745Profile/@gsdxsi:schemaLocation", Nsmgr)).Cast<XAttribute>();
                XAttribute xattr = result.FirstOrDefault<XAttribute>();
                if (xattr != null)
                {
                    string attrValue = xattr.Value;
                    Match mat = Regex.Match(attrValue.ToUpperInvariant(), regexPattern);
                    fileNameVersion = mat.Groups[1].ToString();
                }
            }
            // May be stored as an empty string when neither source matched, which differs from the
            // null held before this method runs.
            m_FileNameGsdmlVersion = fileNameVersion;
        }

        /// <summary>
        /// This method is responsible for registrering all GSD checks.
        /// Naming convention for check functions is CheckCN_xxxxxxxx, where xxxxxxxx represents the convention number.
        /// </summary>
        /// <returns></returns>
        protected virtual bool RegisterChecks()
        {
            // Created on demand and appended to, so calling this twice registers every id twice.
            // An override can add its own ids to the same list, and the order of Add calls is the
            // order in which the checks later run.
            if (Checks == null)
                Checks = new List<string>();

            Checks.Add("0x00010002");
            Checks.Add("0x00010044");
            Checks.Add("0x00010045");
            Checks.Add("0x00010046");
            Checks.Add("0x00010047");
            Checks.Add("0x00010048");
            Checks.Add("0x00010049");
            Checks.Add("0x0001004A");
            Checks.Add("0x0001004B");
            Checks.Add("0x0001004C");
            Checks.Add("0x0001004D");
            Checks.Add("0x00010003");
            Checks.Add("0x00010004");
            Checks.Add("0x00010005");
            Checks.Add("0x00010006");
            Checks.Add("0x00010007");
            Checks.Add("0x00010008");
            Checks.Add("0x00010009");
            Checks.Add("0x0001000A");
            Checks.Add("0x0001000B");
            Checks.Add("0x0001000C");
            Checks.Add("0x0001000D");
            Checks.Add("0x0001000E");
            Checks.Add("0x0001000F");
            Checks.Add("0x00010010");
            Checks.Add("0x00010011");
            Checks.Add("0x00010012");

            Checks.Add("0x00010013");
            Checks.Add("0x00010015");
            Checks.Add("0x00010016");
            Checks.Add("0x00010017");
            Checks.Add("0x00010018");
            Checks.Add("0x00010019");
            Checks.Add("0x00010020");
            Checks.Add("0x00010021");
            Checks.Add("0x00010022");
            Checks.Add("0x00010023");
            Checks.Add("0x00010025");
            Checks.Add("0x00010026");
            Checks.Add("0x00010027");
            Checks.Add("0x00010028");
            Checks.Add("0x00010029");
            Checks.Add("0x0001002A");
            Checks.Add("0x0001002B");
            Checks.Add("0x0001002C");
            Checks.Add("0x0001002D");
            Checks.Add("0x0001002E");
            Checks.Add("0x0001002F");
            Checks.Add("0x00010030");
            Checks.Add("0x00010031");
            Checks.Add("0x00010033");
            Checks.Add("0x00010034");
            Checks.Add("0x00010035");

            Checks.Add("0x00010043");
            // Always returns true; ProcessRegisteredChecks ignores the return value.
            return true;
        }

        /// <summary>
        /// Certain existent checks may not be required any longer and must not be executed.
        /// To skip checks forever, it is recommended to register them here.
        /// </summary>
        /// <returns>True on successfull execution, otherwise false.</returns>
        protected virtual bool DeregisterObsoleteChecks()
        {
            // The base version removes nothing; like RegisterChecks, its return value is not used
            // by ProcessRegisteredChecks.
            return true;
        }

        /// <summary>
        /// This method performes check processing. Returns true, if all checks passed without error.
        /// </summary>
        protected virtual bool ProcessRegisteredChecks()
        {
            // Starts true and is only ever switched to false, so the method reports success only
            // if every invoked check returned true.
            bool result = true;
            Type currentType = GetType();
            MethodInfo currentTypeCheckMethod = null;

            try
            {
                // Registration must come first, because removing the deregistered ids only works
                // on a filled Checks list.
                RegisterChecks();

                if (DeregisteredChecks != null)
                {
                    foreach (string item in DeregisteredChecks)
                    {
                        // List.Remove drops only the first matching entry, and ids that were never
                        // registered are ignored without error.
                        Checks.Remove(item);
                    }
                }

                // Runs after the explicit deregistration list, so both kinds of removal act on the
                // same list before any check runs.
                DeregisterObsoleteChecks();

                // process registered checks
                if (Checks == null)
                    throw new CheckerException("No checks registered for processing!");

                // The lookup maps are built once, before the first check, so every CheckCN_ method
                // can read them.
                GenerateDictionariesForFastAccess();

                foreach (string check in Checks)
                {
                    bool internalResult = true;

                    // The method name is "CheckCN_" plus the id, such as CheckCN_0x00010002. With
                    // IgnoreCase, an id written "0X0001000A" finds the same method as
                    // "0x0001000a". Only non-public instance methods are searched.
                    currentTypeCheckMethod = currentType.GetMethod("CheckCN_" + check, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.IgnoreCase);
                    if (currentTypeCheckMethod == null) // user requested a no existent check 
                    {
                        // An id with no matching method, for example a misspelled one, is skipped
                        // silently and does not affect the result.
                        continue;
                    }

                    // Invoked with no arguments, so a check method must take no parameters and
                    // return bool, or the call or the cast throws. A failing check does not stop
                    // the loop, and all later checks still run.
                    internalResult = (bool)currentTypeCheckMethod.Invoke(this, BindingFlags.Default, null, null, CultureInfo.InvariantCulture);
                    if (!internalResult)
                    {
                        result = false;
                    }
                }

            }
            catch (Exception ex)
            {
                // The assert fires in debug builds only; the exception is then wrapped and rethrown.
                Debug.Assert(false);
                // Any exception, including the CheckerException above or one thrown inside a
                // check, is wrapped in a new CheckerException with the original kept as the inner
                // exception.
                throw new CheckerException("Error processing checks!", ex);
            }
            return result;
        }

        /// <summary>
        /// The ids become a list of entries removed from Checks in ProcessRegisteredChecks, so
        /// calling this before processing is what takes effect.
        /// </summary>
        protected virtual void AddDeregisteredChecks(string ignoredChecks)
        {
            if (m_DeregisteredChecks == null)
                m_DeregisteredChecks = new List<string>();

            // Splits on ";" only, without trimming: "0x00010002;0x00010044" gives two ids, while "
            // 0x00010044" keeps its space and matches no registered id. Empty pieces from ";;" or
            // a trailing ";" are added but remove nothing.
            string[] tempChecks = ignoredChecks.Split(new char[] { ';' });

            foreach (string check in tempChecks)
            {
                m_DeregisteredChecks.Add(check);
            }
        }

        /// <summary>
        /// A xpath expression identifying the exact location of xml node where error occured.
        /// </summary>
        /// <returns>Xpath expression of location of gsd file with considering namespace prefix.</returns>
        protected virtual string GetValidationXPath()
        {
            // Returns an empty string when the Context stack is empty or when enumerating it
            // throws InvalidOperationException.
            string xPath = "";

            StringBuilder sb = new StringBuilder();

            try
            {
                if (Context.Count != 0)
                {
                    bool issuedByIDAttribute = false;
                    // A Stack enumerates from the most recently pushed entry down, and each part
                    // is put in front of the path built so far. So the deepest context ends up
                    // last and the outermost one first.
                    foreach (ValidationContext valContext in Context)
                    {
                        // The loop stops after the first context that carries an ID attribute, so
                        // the path starts at that element instead of the document root.
                        if (issuedByIDAttribute)
                            break;

                        if (valContext == null)
                            continue;

                        StringBuilder xpath_part = new StringBuilder();
                        xpath_part.Append(valContext.ElementName);
                        // Attributes become a bracketed predicate. A context with ElementName
                        // "PortSubmoduleItem" and ID "P1" gives "PortSubmoduleItem[@ID = 'P1']",
                        // and several attributes are joined with " && " in the order of the Keys
                        // collection.
                        if (valContext.Attributes != null && valContext.Attributes.Count != 0)
                        {
                            bool firstAttributeInXpath = true;
                            xpath_part.Append("[");
                            foreach (string attrName in valContext.Attributes.Keys)
                            {
                                if (!firstAttributeInXpath)
                                    xpath_part.Append(" && ");
                                xpath_part.Append("@");
                                xpath_part.Append(attrName);
                                xpath_part.Append(" = '");
                                // A null attribute value still produces the quotes, giving "@Name
                                // = ''".
                                if (valContext.Attributes[attrName] != null)
                                    xpath_part.Append(valContext.Attributes[attrName]);
                                xpath_part.Append("'");
                                firstAttributeInXpath = false;
                                if (attrName == "ID")
                                    issuedByIDAttribute = true;
                            }
                            xpath_part.Append("]");
                        }
                        if (!String.IsNullOrEmpty(xPath))
                        {
                            // Worked example: with A pushed first, then B with ID 'x', then C, the
                            // loop builds "C", then "B[@ID = 'x']/C" and stops. The result is
                            // "//B[@ID = 'x']/C", and A never appears.
                            string oldXPath = xPath;
                            sb.Append(xpath_part);
                            sb.Append("/");
                            sb.Append(oldXPath);
                            xPath = sb.ToString();
                            sb.Remove(0, sb.Length);
                        }
                        else
                            xPath = xpath_part.ToString();
                    }
                    string ownerIDXpath = xPath;
                    // The "//" prefix lets the path start anywhere in the document, which matters
                    // when the loop stopped at an ID-bearing element instead of the root.
                    sb.Append("//");
                    sb.Append(ownerIDXpath);
                    xPath = sb.ToString();
                    sb.Remove(0, sb.Length);
                }
            }
            catch (InvalidOperationException)
            {
                // A Stack enumerator throws InvalidOperationException if the stack changes during
                // enumeration; the partly built path is then discarded.
                xPath = "";
            }

            return xPath;
        }

        /// <summary>
        /// Initiate a list of namespace prefix to namespace bindings.
        /// </summary>
        protected virtual bool InitNamespaces()
        {
            // Only fills the dictionary when none exists yet, so a dictionary assigned earlier is
            // kept exactly as it is; the method always returns true.
            if (this.Namespaces == null)
            {
                this.Namespaces = new Dictionary<string, string>();
                this.Namespaces.Add("gsddef", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                this.Namespaces.Add("gsdbase", "http://www.profibus.com/GSDML/2003/11/Primitives");
                this.Namespaces.Add("gsdprim", "http://www.profibus.com/Common/2003/11/Primitives");
                this.Namespaces.Add("gsdxsi", "http://www.w3.org/2001/XMLSchema-instance");
                this.Namespaces.Add("gsdxsd", "http://www.w3.org/2001/XMLSchema");
                this.Namespaces.Add("gsdsig", "http://www.w3.org/2000/09/xmldsig#");
            }
            return true;
        }

        protected void GenerateDictionariesForFastAccess()
        {
            #region portsubmoduleitem

            // The four item maps are built first because the device access point pass below
            // resolves SubmoduleItemTarget and ModuleItemTarget values through them.
            IEnumerable<XElement> xelements = this.Gsd.Descendants(NamespaceGsdDef + "PortSubmoduleItem");

            // The sequence is passed by ref so Help.RemoveXElementsUnderEmbedded can replace it
            // before it is enumerated.
            Help.RemoveXElementsUnderEmbedded(ref xelements, Nsmgr, this.Gsd);

            foreach (XElement xelement in xelements)
            {
                XAttribute xattr = xelement.Attribute("ID");
                if (xattr != null)
                {
                    // IDs are normalised with Help.CollapseWhitespace. Target attributes are
                    // normalised the same way below, so lookups compare like with like.
                    string id = Help.CollapseWhitespace(xattr.Value);
                    // On a duplicate ID the first element in document order is kept and later ones
                    // are ignored, instead of Add throwing.
                    if (!PluggablePortSubmoduleItems.ContainsKey(id))
                    {
                        PluggablePortSubmoduleItems.Add(id, xelement);
                    }
                }
            }

            #endregion

            #region submoduleitem

            xelements = this.Gsd.Descendants(NamespaceGsdDef + "SubmoduleItem");

            Help.RemoveXElementsUnderEmbedded(ref xelements, Nsmgr, this.Gsd);

            foreach (XElement xelement in xelements)
            {
                XAttribute xattr = xelement.Attribute("ID");
                if (xattr != null)
                {
                    string id = Help.CollapseWhitespace(xattr.Value);
                    if (!PluggableSubmoduleItems.ContainsKey(id))
                    {
                        PluggableSubmoduleItems.Add(id, xelement);
                    }
                }
            }

            #endregion

            #region moduleitem

            xelements = this.Gsd.Descendants(NamespaceGsdDef + "ModuleItem");

            Help.RemoveXElementsUnderEmbedded(ref xelements, Nsmgr, this.Gsd);

            foreach (XElement xelement in xelements)
            {
                XAttribute xattr = xelement.Attribute("ID");
                if (xattr != null)
                {
                    string id = Help.CollapseWhitespace(xattr.Value);
                    if (!PluggableModuleItems.ContainsKey(id))
                    {
                        PluggableModuleItems.Add(id, xelement);
                    }
                }
            }

            #endregion

            #region valueitem

            xelements = this.Gsd.Descendants(NamespaceGsdDef + "ValueItem");

            Help.RemoveXElementsUnderEmbedded(ref xelements, Nsmgr, this.Gsd);

            foreach (XElement xelement in xelements)
            {
                XAttribute xattr = xelement.Attribute("ID");
                if (xattr != null)
                {
                    string id = Help.CollapseWhitespace(xattr.Value);
                    if (!ValueItems.ContainsKey(id))
                    {
                        ValueItems.Add(id, xelement);
                    }
                }
            }

            #endregion

            #region deviceaccesspointitem
            // For each access point this pass collects its ports and submodules, records the
            // reverse owner lists, and records for each module reference the ports and submodules
            // that module brings.
            xelements = this.Gsd.Descendants(NamespaceGsdDef + "DeviceAccessPointItem");

            Help.RemoveXElementsUnderEmbedded(ref xelements, Nsmgr, this.Gsd);

            foreach (XElement dapItem in xelements)
            {
                IList<XElement> portList = new List<XElement>();

                // get fixed ports
                IEnumerable<XElement> ports = dapItem.Descendants(NamespaceGsdDef + "PortSubmoduleItem");
                foreach (XElement port in ports)
                {
                    IList<XElement> owners = new List<XElement>();
                    owners.Add(dapItem);
                    PortToDapDictionary.Add(port, owners);
                    portList.Add(port);
                }

                IList<XElement> submoduleList = new List<XElement>();

                // get directly assigned virtual & real submodules
                IEnumerable<XElement> submodules = dapItem.Descendants(NamespaceGsdDef + "SubmoduleItemRef");
                // Each SubmoduleItemRef under the access point is resolved against both the port
                // map and the submodule map. A target found in both counts as both a port and a
                // submodule.
                foreach (XElement submodule in submodules)
                {
                    XElement assignedPort = null;
                    XElement assignedSubmodule = null;

                    XAttribute targetAttr = submodule.Attribute("SubmoduleItemTarget");
                    if (targetAttr != null)
                    {
                        string target = Help.CollapseWhitespace(targetAttr.Value);
                        if (PluggablePortSubmoduleItems.ContainsKey(target))
                            assignedPort = PluggablePortSubmoduleItems[target];
                        if (PluggableSubmoduleItems.ContainsKey(target))
                            assignedSubmodule = PluggableSubmoduleItems[target];
                    }

                    // References whose target is missing or unresolved are skipped and leave no
                    // trace in any map.
                    if (assignedPort == null && assignedSubmodule == null)
                        continue;

                    // Owner lists grow without duplicates. If DAP D1 and DAP D2 both reference
                    // port P2, PortToDapDictionary[P2] becomes [D1, D2], and each access point's
                    // port list holds P2 once.
                    if (assignedPort != null)
                    {
                        if (PortToDapDictionary.ContainsKey(assignedPort))
                        {
                            IList<XElement> dapList = PortToDapDictionary[assignedPort];
                            if (!dapList.Contains(dapItem))
                            {
                                dapList.Add(dapItem);
                            }
                        }
                        else
                        {
                            IList<XElement> dapList = new List<XElement>();
                            dapList.Add(dapItem);
                            PortToDapDictionary.Add(assignedPort, dapList);
                        }

                        if (!portList.Contains(assignedPort))
                        {
                            portList.Add(assignedPort);
                        }
                    }

                    if (assignedSubmodule != null)
                    {
                        if (SubmoduleToDapDictionary.ContainsKey(assignedSubmodule))
                        {
                            IList<XElement> dapList = SubmoduleToDapDictionary[assignedSubmodule];
                            if (!dapList.Contains(dapItem))
                            {
                                dapList.Add(dapItem);
                            }
                        }
                        else
                        {
                            IList<XElement> dapList = new List<XElement>();
                            dapList.Add(dapItem);
                            SubmoduleToDapDictionary.Add(assignedSubmodule, dapList);
                        }

                        if (!submoduleList.Contains(assignedSubmodule))
                        {
                            submoduleList.Add(assignedSubmodule);
                        }
                    }
                }


                // Modules are reached only through ModuleItemRef targets, so a module no access
                // point references adds nothing to the port and submodule maps.
                IEnumerable<XElement> moduleRefs = dapItem.Descendants(NamespaceGsdDef + "ModuleItemRef");
                foreach (XElement moduleRef in moduleRefs)
                {
                    XElement assignedModule = null;

                    XAttribute moduleTargetAttr = moduleRef.Attribute("ModuleItemTarget");
                    if (moduleTargetAttr != null)
                    {
                        string moduleTarget = Help.CollapseWhitespace(moduleTargetAttr.Value);
                        if (PluggableModuleItems.ContainsKey(moduleTarget))
                            assignedModule = PluggableModuleItems[moduleTarget];
                    }

                    // An unresolved module reference gets no entry in any of the three ModuleRef
                    // maps.
                    if (assignedModule == null)
                        continue;

                    // Fixed ports inside a referenced module are counted as reachable from this
                    // access point and are also listed for this module reference.
                    IEnumerable<XElement> fixedPorts = assignedModule.Descendants(NamespaceGsdDef + "PortSubmoduleItem");
                    IList<XElement> submodules_fixedPort = new List<XElement>();
                    foreach (XElement fixedPort in fixedPorts)
                    {
                        if (PortToDapDictionary.ContainsKey(fixedPort))
                        {
                            IList<XElement> moduleList = PortToDapDictionary[fixedPort];
                            if (!moduleList.Contains(dapItem))
                            {
                                moduleList.Add(dapItem);
                                PortToDapDictionary[fixedPort] = moduleList;
                            }
                        }
                        else
                        {
                            IList<XElement> moduleList = new List<XElement>();
                            moduleList.Add(dapItem);
                            PortToDapDictionary.Add(fixedPort, moduleList);
                        }

                        if (!portList.Contains(fixedPort))
                        {
                            portList.Add(fixedPort);
                        }
                        submodules_fixedPort.Add(fixedPort);
                    }
                    // Only the first list stored for a module reference is kept.
                    if (!ModuleRefToFixedPortDictionary.ContainsKey(moduleRef))
                        ModuleRefToFixedPortDictionary.Add(moduleRef, submodules_fixedPort);


                    // Virtual submodules of the module are linked to the access point but are not
                    // put into ModuleRefToSubmoduleDictionary, which holds only submodules reached
                    // through SubmoduleItemRef.
                    IEnumerable<XElement> virtualSubmodules = assignedModule.Descendants(NamespaceGsdDef + "VirtualSubmoduleItem");
                    foreach (XElement virtualSubmodule in virtualSubmodules)
                    {
                        if (SubmoduleToDapDictionary.ContainsKey(virtualSubmodule))
                        {
                            IList<XElement> dapList = SubmoduleToDapDictionary[virtualSubmodule];
                            if (!dapList.Contains(dapItem))
                            {
                                dapList.Add(dapItem);
                                SubmoduleToDapDictionary[virtualSubmodule] = dapList;
                            }
                        }
                        else
                        {
                            IList<XElement> dapList = new List<XElement>();
                            dapList.Add(dapItem);
                            SubmoduleToDapDictionary.Add(virtualSubmodule, dapList);
                        }

                        if (!submoduleList.Contains(virtualSubmodule))
                        {
                            submoduleList.Add(virtualSubmodule);
                        }
                    }

                    IEnumerable<XElement> pluggableSubmodulesRefs = assignedModule.Descendants(NamespaceGsdDef + "SubmoduleItemRef");
                    IList<XElement> submodules_pluggablePort = new List<XElement>();
                    IList<XElement> pluggableSubmodules = new List<XElement>();
                    foreach (XElement pluggableSubmoduleRef in pluggableSubmodulesRefs)
                    {
                        XElement assignedPort = null;
                        XElement assignedSubmodule = null;

                        XAttribute targetAttr = pluggableSubmoduleRef.Attribute("SubmoduleItemTarget");
                        if (targetAttr != null)
                        {
                            string target = Help.CollapseWhitespace(targetAttr.Value);
                            if (PluggablePortSubmoduleItems.ContainsKey(target))
                                assignedPort = PluggablePortSubmoduleItems[target];
                            if (PluggableSubmoduleItems.ContainsKey(target))
                                assignedSubmodule = PluggableSubmoduleItems[target];
                        }

                        // Added before the unresolved check and without a duplicate test, so two
                        // references to the same submodule put it in this list twice.
                        if (assignedSubmodule != null)
                            pluggableSubmodules.Add(assignedSubmodule);

                        if (assignedPort == null && assignedSubmodule == null)
                            continue;

                        if (assignedPort != null)
                        {
                            submodules_pluggablePort.Add(assignedPort);
                            if (PortToDapDictionary.ContainsKey(assignedPort))
                            {
                                IList<XElement> dapList = PortToDapDictionary[assignedPort];
                                if (!dapList.Contains(dapItem))
                                {
                                    dapList.Add(dapItem);
                                    PortToDapDictionary[assignedPort] = dapList;
                                }
                            }
                            else
                            {
                                List<XElement> dapList = new List<XElement>();
                                dapList.Add(dapItem);
                                PortToDapDictionary.Add(assignedPort, dapList);
                            }

                            if (!portList.Contains(assignedPort))
                            {
                                portList.Add(assignedPort);
                            }
                        }

                        if (assignedSubmodule != null)
                        {
                            if (SubmoduleToDapDictionary.ContainsKey(assignedSubmodule))
                            {
                                IList<XElement> dapList = SubmoduleToDapDictionary[assignedSubmodule];
                                if (!dapList.Contains(dapItem))
                                {
                                    dapList.Add(dapItem);
                                    SubmoduleToDapDictionary[assignedSubmodule] = dapList;
                                }
                            }
                            else
                            {
                                List<XElement> dapList = new List<XElement>();
                                dapList.Add(dapItem);
                                SubmoduleToDapDictionary.Add(assignedSubmodule, dapList);
                            }

                            if (!submoduleList.Contains(assignedSubmodule))
                            {
                                submoduleList.Add(assignedSubmodule);
                            }
                        }
                    }
                    // The pluggable-port list and the submodule list are stored together under the
                    // same test, so the two maps always have the same module reference keys.
                    if (!ModuleRefToPluggablePortDictionary.ContainsKey(moduleRef))
                    {
                        ModuleRefToPluggablePortDictionary.Add(moduleRef, submodules_pluggablePort);
                        ModuleRefToSubmoduleDictionary.Add(moduleRef, pluggableSubmodules);
                    }
                }


                // Every access point gets entries, even with empty lists. For example, DAP D1 with
                // fixed port P1, a reference to submodule S1 and a module holding virtual
                // submodule V1 gives DapToPort[D1] = [P1] and DapToSubmodule[D1] = [S1, V1].
                DapToPortDictionary.Add(dapItem, portList);
                DapToSubmoduleDictionary.Add(dapItem, submoduleList);
            }
            #endregion

        }

        /// <summary>
        /// This is the only interface CheckerFactory has towards ICheckerObject.
        /// This method uses the name parameter inside CheckParameter to find the corresponding ICheckerException implementation.
        /// </summary>
        /// <returns>The GSDML version this checker supports.</returns>
        public string SupportedGsdmlVersion
        {
            // Returns the version from the last SetSupportedGsdmlVersion call, so a derived
            // checker reports its own version instead of "V1.0".
            get { return m_SupportedGsdmlVersion; }
        }

        public bool Check(Stream gsddocstream, string name, ReportStore store, NameValueCollection customArguments)
        {
            // Leaves m_SchemaPath and m_UseExternalSchemaPath as they are, so an earlier
            // schema-path call on the same instance still affects this one.
            return (this.InternalCheck(gsddocstream, name, store, customArguments));
        }

        public bool Check(Stream gsddocstream, string name, string schemaPath, ReportStore store)
        {
            // The path and the flag are stored before InternalCheck runs so they are in place
            // during the check; this overload passes no custom arguments.
            m_SchemaPath = schemaPath;
            m_UseExternalSchemaPath = true;
            return (InternalCheck(gsddocstream, name, store, null));
        }
    }
}
