/*
 * Builds in-memory models of a GSDML V1.0 device description from an XML document: a "Structure"
 * model of device, access points and modules, a "Common" model of device, access points, modules
 * and virtual submodules with their I/O, parameter and diagnostic data, or both. BuildModels loads
 * the document, compiles a fixed set of XPath expressions and fills lookup caches (texts,
 * categories, graphics, value items) before any model is built. Each Create method walks one kind
 * of list element, and CreateGsdObject turns each node into a Hashtable of named values that the
 * matching model object consumes through Fill. Later elements look up earlier ones in the stores,
 * so the creation order matters. After building, vendor and family values are inherited down the
 * hierarchy, and all per-document state is cleared in a finally block.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using PnConfigLib.Gsd.Interpreter.Structure;
using PnConfigLib.Gsd.Interpreter.Common;
using System.Diagnostics;


namespace PnConfigLib.Gsd.Interpreter
{
    /// <summary>
    /// Each BuildModels call uses the instance fields as scratch state, so one instance can build
    /// one document at a time. Derived builders change behaviour by overriding the virtual Create
    /// and Prepare steps, and they call SetSupportedGsdmlVersion and SetDefaultLanguage to change
    /// the two constructor defaults.
    /// </summary>
    internal class BuilderV0100 : BuilderObject
    {
        /// <summary>
        /// Reported through SupportedGsdmlVersion and passed to Help.GetCompatibilityInfo when each
        /// element's compatibility version is worked out.
        /// </summary>
        private String m_SupportedGsdmlVersion;
        /// <summary>
        /// Only the file name part of the path given to BuildModels is kept here; it is not cleared
        /// by ClearMemberVariables.
        /// </summary>
        private String m_Filename;
        /// <summary>
        /// Compared against the requested language in InitCaches: when they are equal, TextCache
        /// reuses the primary-language table instead of searching for another language.
        /// </summary>
        private String m_DefaultLanguage;
        /// <summary>
        /// Holds the loaded GSDML document from InitBuildProcess until ClearMemberVariables; every
        /// Create method starts its XPath queries from a fresh navigator on it.
        /// </summary>
        private IXPathNavigable m_Gsd;
        /// <summary>
        /// Structure-model store of the current build; the Structure Prepare methods read modules
        /// and access points back from it, so they depend on it being filled in order.
        /// </summary>
        private ModelStore m_SStore;
        /// <summary>
        /// Common-model store of the current build; access points and modules look up previously
        /// created virtual submodules and modules by ID here.
        /// </summary>
        private ModelStore m_CStore;
        /// <summary>
        /// Compiled XPath expressions keyed by short names such as "ModuleItem" or "Language",
        /// built once per document by InitExpressions and cast back to XPathExpression at each use.
        /// </summary>
        private Hashtable m_Expressions;
        /// <summary>
        /// TextId to display string for the requested language. It may be the same table object as
        /// PrimaryTextCache when the primary texts are used.
        /// </summary>
        private Hashtable m_TextCache;
        /// <summary>
        /// TextId to display string taken from the document's PrimaryLanguage block; GetText falls
        /// back to it when TextCache has no entry.
        /// </summary>
        private Hashtable m_PrimaryTextCache;
        /// <summary>
        /// GraphicItem ID to a cloned navigator positioned on that GraphicItem element, filled by
        /// CreateGraphicsCache.
        /// </summary>
        private Hashtable m_GraphicItemCache;
        /// <summary>
        /// CategoryItem ID to a cloned navigator on the CategoryItem element, kept in insertion
        /// order; PrepareDevice enumerates it to collect text IDs.
        /// </summary>
        private OrderedTable<string, XPathNavigator> m_CategoryItemCache;
        /// <summary>
        /// CategoryItem ID to a navigator on that item's first InfoText child; only items that have
        /// an InfoText child get an entry.
        /// </summary>
        private OrderedTable<string, XPathNavigator> m_CategoryItemInfoTextCache;
        /// <summary>
        /// ValueItem ID to a cloned navigator on the ValueItem element; RefData preparation reads
        /// Help and Assign children from it.
        /// </summary>
        private Hashtable m_ValueItemCache;
        /// <summary>
        /// Per ValueItem ID and data type, a Hashtable from converted Assign value to ValueItem
        /// object, built lazily by GetValueItemObjectCache.
        /// </summary>
        private Hashtable m_ValueItemObjectCache;
        /// <summary>
        /// Same keys as ValueItemObjectCache, but holding the ValueItem objects as an ArrayList in
        /// document order with duplicate values dropped.
        /// </summary>
        private Hashtable m_ValueItemObjectListCache;
        /// <summary>
        /// Receives the default language followed by one two-letter upper-case code per
        /// ExternalTextList Language element; it is the list handed back to the caller of
        /// BuildModels.
        /// </summary>
        private ArrayList m_LanguageStore;

        /// <summary>
        /// Sets the defaults used by this builder: version string "V1.0" and default language "en".
        /// Derived builders can replace them through the protected setters.
        /// </summary>
        public BuilderV0100()
            : base()
        {
            this.SetSupportedGsdmlVersion("V1.0");
            this.SetDefaultLanguage("en");
        }

        #region protected properties
        /// <summary>
        /// Read only; changed only through SetDefaultLanguage.
        /// </summary>
        protected virtual String DefaultLanguage
        {
            get { return m_DefaultLanguage; }
        }

        protected virtual String Filename
        {
            get { return m_Filename; }
            set { m_Filename = value; }
        }

        protected virtual IXPathNavigable Gsd
        {
            get { return m_Gsd; }
            set { m_Gsd = value; }
        }

        protected virtual ModelStore SStore
        {
            get { return m_SStore; }
            set { m_SStore = value; }
        }

        protected virtual ModelStore CStore
        {
            get { return m_CStore; }
            set { m_CStore = value; }
        }

        protected virtual ArrayList LanguageStore
        {
            get { return m_LanguageStore; }
            set { m_LanguageStore = value; }
        }

        protected virtual Hashtable Expressions
        {
            get { return m_Expressions; }
            set { m_Expressions = value; }
        }

        protected virtual Hashtable TextCache
        {
            get { return m_TextCache; }
            set { m_TextCache = value; }
        }

        protected virtual Hashtable PrimaryTextCache
        {
            get { return m_PrimaryTextCache; }
            set { m_PrimaryTextCache = value; }
        }

        protected virtual Hashtable GraphicItemCache
        {
            get { return m_GraphicItemCache; }
            set { m_GraphicItemCache = value; }
        }

        protected virtual OrderedTable<string, XPathNavigator> CategoryItemCache
        {
            get { return m_CategoryItemCache; }
            set { m_CategoryItemCache = value; }
        }

        protected virtual OrderedTable<string, XPathNavigator> CategoryItemInfoTextCache
        {
            get { return m_CategoryItemInfoTextCache; }
            set { m_CategoryItemInfoTextCache = value; }
        }

        protected virtual Hashtable ValueItemCache
        {
			get { return m_ValueItemCache; }
			set { m_ValueItemCache = value; }
		}

		protected virtual Hashtable ValueItemObjectCache
		{
			get { return m_ValueItemObjectCache; }
			set { m_ValueItemObjectCache = value; }
        }

        protected virtual Hashtable ValueItemObjectListCache
        {
            get { return m_ValueItemObjectListCache; }
            set { m_ValueItemObjectListCache = value; }
        }
        #endregion


        #region protected methods
        protected void SetSupportedGsdmlVersion(string version)
        {
            m_SupportedGsdmlVersion = version;
        }

        protected void SetDefaultLanguage(string lang)
        {
            m_DefaultLanguage = lang;
        }
        #endregion


        #region public properties
        public override String SupportedGsdmlVersion
        {
            get { return m_SupportedGsdmlVersion; }
        }
        #endregion


        #region public methods
        /// <summary>
        /// Returns false without building anything when InitBuildProcess fails, for example when
        /// there is no PrimaryLanguage text block; parse, lookup and creation errors are thrown
        /// instead. A store not selected by lModelOption keeps whatever the caller passed in and is
        /// still handed to AfterBuildActions, while languageStore is always replaced by a new list.
        /// </summary>
        public override Boolean BuildModels(Stream gsddocstream, String pathname, GSDI.ModelOptions lModelOption, String language, ref ModelStore sstore, ref ModelStore cstore, ref ArrayList languageStore)
        {
            // Set before the try block, so the file name is available even when loading fails.
            this.Filename = Path.GetFileName(pathname);
            try
            {
                // Loads the document, compiles the XPath expressions and fills all caches;
                // everything below relies on these being present.
                Boolean bRet = InitBuildProcess(gsddocstream, pathname, language);
                if (bRet == false)
                {
                    return false; //exit building process
                }

                // GSDCommonAndStructure satisfies both of the checks below, so both models are
                // built from the same caches in a single pass.
                if (lModelOption == GSDI.ModelOptions.GSDStructure || lModelOption == GSDI.ModelOptions.GSDCommonAndStructure)
                {
                    sstore = null;
                    // The new store is both given back through the ref parameter and kept in
                    // SStore, because the Prepare methods read earlier elements back from SStore
                    // while building later ones.
                    sstore = new ModelStore();
                    sstore.Model = StoreModels.Structure;
                    SStore = sstore;
                    // May throw CreationException with the inner cause attached; the finally block
                    // still clears the member state.
                    CreateStructureModel();
                }

                if (lModelOption == GSDI.ModelOptions.GSDCommon || lModelOption == GSDI.ModelOptions.GSDCommonAndStructure)
                {
                    cstore = null;
                    // As with the structure store, CStore must be set before CreateCommonModel
                    // because PrepareModule and PrepareDeviceAccessPoint look up earlier objects
                    // in it.
                    cstore = new ModelStore();
                    cstore.Model = StoreModels.Common;
                    CStore = cstore;
                    CreateCommonModel();
                }

                languageStore = new ArrayList();
                LanguageStore = languageStore;
                // Runs after model creation but before the caches are cleared, since it needs Gsd
                // and the compiled "Language" expression.
                FillLanguageStore();

                // Copies vendor and family values down the hierarchy; this needs the Device,
                // access points and modules already created in the stores.
                AfterBuildActions(ref sstore, ref cstore);
            }
            finally
            {
                // Runs on success, on the early false return and on exceptions, so a failed build
                // leaves no document or cache to be reused by the next BuildModels call.
                ClearMemberVariables();
            }
            return true; //building process was successful
        }

        #region protected methods

        /// <summary>
        /// The calls run in dependency order: access points look up modules in SStore.Modules, and
        /// the device collects the finished access points from SStore.DeviceAccessPoints. Swapping
        /// them would make those lookups find nothing.
        /// </summary>
        protected virtual void CreateStructureModel()
        {
            try
            {
                CreateSubmoduleStructureElements();
                CreateModuleStructureElements();
                CreateDeviceAccessPointStructureElements();
                CreateDeviceStructureElement();
            }
            catch (CreationException ex)
            {
                // Only CreationException is wrapped; other exceptions such as FormatException from
                // hex parsing or InterpreterException pass through unchanged.
                throw new CreationException("Couldn't create 'Structure' model!", ex);
            }
        }

        /// <summary>
        /// Dependency order again: modules and access points look up virtual submodules by ID,
        /// access points look up modules, and the device copies the access point list, so each step
        /// needs the one before it. Unlike the structure model, no exception wrapping is done here.
        /// </summary>
        protected virtual void CreateCommonModel()
        {
            CreateVirtualSubmodules();
            CreateModules();
            CreateDeviceAccessPoints();
            CreateDevice();
        }

        /// <summary>
        /// This method fills a list with model object of the actual GSDML file with items from 
        /// several lists,i.e. it copies so the attribute value is inherited from common or device lists.
        /// </summary>
        /// <param name="sstore">A list with all elements of the structure model of the actual GSDML file.</param>
        /// <param name="cstore">A list with all elements of the common model of the actual GSDML file.</param>
        protected virtual void AfterBuildActions(ref ModelStore sstore, ref ModelStore cstore)
        {
            // One shared table is reused for every element and only these four keys are
            // overwritten before each Fill, so each object receives just the resolved inheritance
            // values.
            Hashtable hash = new Hashtable();
            hash.Add("VendorName", null);
            hash.Add("MainFamily", null);
            hash.Add("MainFamilyAsEnum", null);
            hash.Add("ProductFamily", null);

            if (sstore != null)
            {
                this.AfterBuildActionsStructureStore(hash, sstore);
            }

            if (cstore != null)
            {
                this.AfterBuildActionsCommonStore(hash, cstore);
            }
        }

        /// <summary>
        /// Uses one stack per attribute: the device value sits at the bottom and each access point
        /// and module pushes its own value while its children are processed, then pops it. An empty
        /// attribute on an element takes the value on top of the stack, which is the nearest
        /// ancestor's value. Because the device value is pushed first and every push has a matching
        /// pop, Peek always has an element to read.
        /// </summary>
        private void AfterBuildActionsCommonStore(Hashtable hash, ModelStore cstore)
        {
            Stack stackVendorName = new Stack();
            Stack stackMainFamily = new Stack();
            Stack stackProductFamily = new Stack();

            stackVendorName.Push(((DeviceObject)cstore.Device).Info.VendorName);
            stackMainFamily.Push(((DeviceObject)cstore.Device).Info.MainFamily);
            stackProductFamily.Push(((DeviceObject)cstore.Device).Info.ProductFamily);
            // Example: device VendorName "A", access point VendorName empty: hash gets "A", the
            // access point is filled with it, and its value is pushed so that its modules and
            // submodules inherit from it.
            foreach (DeviceAccessPoint dap in ((DeviceObject)cstore.Device).DeviceAccessPoints)
            {
                hash["VendorName"] = dap.Info.VendorName;
                if (String.IsNullOrEmpty(dap.Info.VendorName)) hash["VendorName"] = stackVendorName.Peek();
                hash["MainFamily"] = dap.Info.MainFamily;
                if (String.IsNullOrEmpty(dap.Info.MainFamily))
                {
                    hash["MainFamily"] = stackMainFamily.Peek();
                    // MainFamilyAsEnum is recalculated only when the inherited family is not null;
                    // converting a null string is avoided here.
                    if (stackMainFamily.Peek() != null) hash["MainFamilyAsEnum"] = Enums.ConvertFamilyEnum((String)stackMainFamily.Peek());
                }
                else hash["MainFamilyAsEnum"] = Enums.ConvertFamilyEnum(dap.Info.MainFamily);

                hash["ProductFamily"] = dap.Info.ProductFamily;
                if (String.IsNullOrEmpty(dap.Info.ProductFamily)) hash["ProductFamily"] = stackProductFamily.Peek();
                // Fill receives the resolved values. The push below then reads the value back from
                // the object, so whatever Fill stored becomes the value passed on to children.
                dap.Info.Fill(hash);
                stackVendorName.Push(dap.Info.VendorName);
                stackMainFamily.Push(dap.Info.MainFamily);
                stackProductFamily.Push(dap.Info.ProductFamily);

                // Submodules attached directly to the access point inherit from the access point
                // values now on top of the stacks.
                foreach (VirtualSubmodule vsub in dap.VirtualSubmodules)
                {
                    this.AfterBuildActionCommonSubmodule(vsub, hash, stackVendorName, stackMainFamily, stackProductFamily);
                }

                // Each module is resolved against the access point, then pushes its own values for
                // its virtual submodules and pops them again before the next module, so sibling
                // modules never inherit from each other.
                foreach (Module module in dap.Modules)
                {
                    hash["VendorName"] = module.Info.VendorName;
                    if (String.IsNullOrEmpty(module.Info.VendorName)) hash["VendorName"] = stackVendorName.Peek();
                    hash["MainFamily"] = module.Info.MainFamily;
                    if (String.IsNullOrEmpty(module.Info.MainFamily))
                    {
                        hash["MainFamily"] = stackMainFamily.Peek();
                        if (stackMainFamily.Peek() != null) hash["MainFamilyAsEnum"] = Enums.ConvertFamilyEnum((String)stackMainFamily.Peek());
                    }
                    else hash["MainFamilyAsEnum"] = Enums.ConvertFamilyEnum(module.Info.MainFamily);
                    
                    hash["ProductFamily"] = module.Info.ProductFamily;
                    if (String.IsNullOrEmpty(module.Info.ProductFamily)) hash["ProductFamily"] = stackProductFamily.Peek();
                    module.Info.Fill(hash);
                    stackVendorName.Push(module.Info.VendorName);
                    stackMainFamily.Push(module.Info.MainFamily);
                    stackProductFamily.Push(module.Info.ProductFamily);

                    foreach (VirtualSubmodule v in module.VirtualSubmodules)
                    {
                        this.AfterBuildActionCommonSubmodule(v, hash, stackVendorName, stackMainFamily, stackProductFamily);
                    }
                    stackVendorName.Pop();
                    stackMainFamily.Pop();
                    stackProductFamily.Pop();
                }
                // Removes the access point's values so that the next access point again inherits
                // from the device.
                stackVendorName.Pop();
                stackMainFamily.Pop();
                stackProductFamily.Pop();
            }
            // Empties the stacks by removing the device values pushed before the loop.
            stackVendorName.Pop();
            stackMainFamily.Pop();
            stackProductFamily.Pop();
        }

        /// <summary>
        /// Leaf step: a submodule resolves its values against the stack tops but pushes nothing,
        /// because nothing below it inherits. Submodules without an Info object are left as they
        /// are.
        /// </summary>
        private void AfterBuildActionCommonSubmodule(VirtualSubmodule sm, Hashtable hash, Stack stackVendorName, Stack stackMainFamily, Stack stackProductFamily)
        {
            if (sm.Info != null)
            {
                hash["VendorName"] = sm.Info.VendorName;
                if (String.IsNullOrEmpty(sm.Info.VendorName)) hash["VendorName"] = stackVendorName.Peek();
                hash["MainFamily"] = sm.Info.MainFamily;
                if (String.IsNullOrEmpty(sm.Info.MainFamily))
                {
                    hash["MainFamily"] = stackMainFamily.Peek();
                    if (stackMainFamily.Peek() != null) hash["MainFamilyAsEnum"] = Enums.ConvertFamilyEnum((String)stackMainFamily.Peek());
                }
                else hash["MainFamilyAsEnum"] = Enums.ConvertFamilyEnum(sm.Info.MainFamily);

                hash["ProductFamily"] = sm.Info.ProductFamily;
                if (String.IsNullOrEmpty(sm.Info.ProductFamily)) hash["ProductFamily"] = stackProductFamily.Peek();
                sm.Info.Fill(hash);
            }
        }

        /// <summary>
        /// Same inheritance scheme as the common store, using typed string stacks and the structure
        /// elements' own properties. Only access points and their modules are visited; access
        /// points whose Modules list is null are filled themselves but have no children to resolve.
        /// </summary>
        private void AfterBuildActionsStructureStore(Hashtable hash, ModelStore sstore)
        {
            Stack<string> stackVendorName = new Stack<string>();
            Stack<string> stackMainFamily = new Stack<string>();
            Stack<string> stackProductFamily = new Stack<string>();

            stackVendorName.Push(((DeviceStructureElement)sstore.Device).VendorName);
            stackMainFamily.Push(((DeviceStructureElement)sstore.Device).MainFamily);
            stackProductFamily.Push(((DeviceStructureElement)sstore.Device).ProductFamily);
            foreach (AccessPointStructureElement ap in ((DeviceStructureElement)sstore.Device).DeviceAccessPoints)
            {
                hash["VendorName"] = ap.VendorName;
                if (String.IsNullOrEmpty(ap.VendorName)) hash["VendorName"] = stackVendorName.Peek();
                hash["MainFamily"] = ap.MainFamily;
                if (String.IsNullOrEmpty(ap.MainFamily))
                {
                    hash["MainFamily"] = stackMainFamily.Peek();
                    // The typed Stack<string> returns a string directly, so no cast is needed
                    // before the family conversion.
                    if (stackMainFamily.Peek() != null) hash["MainFamilyAsEnum"] = Enums.ConvertFamilyEnum(stackMainFamily.Peek());
                }
                else hash["MainFamilyAsEnum"] = Enums.ConvertFamilyEnum(ap.MainFamily);

                hash["ProductFamily"] = ap.ProductFamily;
                if (String.IsNullOrEmpty(ap.ProductFamily)) hash["ProductFamily"] = stackProductFamily.Peek();
                // Unlike the module loop below, this step pushes the access point's values after
                // Fill so that its modules inherit from them.
                ap.Fill(hash);
                stackVendorName.Push(ap.VendorName);
                stackMainFamily.Push(ap.MainFamily);
                stackProductFamily.Push(ap.ProductFamily);
                if (ap.Modules != null)
                {
                    foreach (ModuleStructureElement mod in ap.Modules)
                    {
                        hash["VendorName"] = mod.VendorName;
                        if (String.IsNullOrEmpty(mod.VendorName)) hash["VendorName"] = stackVendorName.Peek();
                        hash["MainFamily"] = mod.MainFamily;
                        if (String.IsNullOrEmpty(mod.MainFamily))
                        {
                            hash["MainFamily"] = stackMainFamily.Peek();
                            if (stackMainFamily.Peek() != null) hash["MainFamilyAsEnum"] = Enums.ConvertFamilyEnum(stackMainFamily.Peek());
                        }
                        else hash["MainFamilyAsEnum"] = Enums.ConvertFamilyEnum(mod.MainFamily);

                        hash["ProductFamily"] = mod.ProductFamily;
                        if (String.IsNullOrEmpty(mod.ProductFamily)) hash["ProductFamily"] = stackProductFamily.Peek();
                        // Modules push nothing, because the structure model has no deeper level
                        // that inherits from them.
                        mod.Fill(hash);
                    }
                }
                stackVendorName.Pop();
                stackMainFamily.Pop();
                stackProductFamily.Pop();
            }
            stackVendorName.Pop();
            stackMainFamily.Pop();
            stackProductFamily.Pop();
        }

        /// <summary>
        /// This method fills all languages found in GSDML file in the language store.
        /// </summary>
        protected virtual void FillLanguageStore()
        {
            // Languages come from ExternalTextList/Language elements only; the PrimaryLanguage
            // block is represented by the default language added first.
            XPathNavigator iterator = Gsd.CreateNavigator();
            XPathNodeIterator nodes = iterator.Select((XPathExpression)Expressions["Language"]);
            LanguageStore.Add(DefaultLanguage); // always add default language first
            while (nodes.MoveNext())
            {
                String lang = nodes.Current.XmlLang;
                // Keeps the first two characters of xml:lang in upper case, e.g. "de-DE" becomes
                // "DE". A value shorter than two characters makes Substring throw
                // ArgumentOutOfRangeException.
                lang = lang.Substring(0, 2).ToUpperInvariant();
                LanguageStore.Add(lang);
            }
        }

        /// <summary>
        /// Resets everything InitBuildProcess creates so that the next build recompiles expressions
        /// and rebuilds caches, since most Init methods only create their table when it is null.
        /// CategoryItemInfoTextCache is not reset here, but CreateCategoryCache replaces it
        /// whenever CategoryItemCache is null, so it is rebuilt too.
        /// </summary>
        protected virtual void ClearMemberVariables()
        {
            this.Gsd = null;
            this.SStore = null;
            this.CStore = null;
            Expressions = null;
            TextCache = null;
            PrimaryTextCache = null;
            GraphicItemCache = null;
            CategoryItemCache = null;
            ValueItemCache = null;
            ValueItemObjectCache = null;
            ValueItemObjectListCache = null;
        }

        /// <summary>
        /// Returns false without throwing when no document is loaded or an expression fails to
        /// compile. Expressions are compiled only when the table is null, so a second call within
        /// the same build reuses them.
        /// </summary>
        protected virtual bool InitExpressions()
        {
            bool ret = true;
            try
            {
                if (this.Gsd == null)
                {
                    return false;
                }

                if (Expressions == null)
                {
                    XPathNavigator iterator = this.Gsd.CreateNavigator();
                    // The prefixes here are only for the XPath strings below; they must map to the
                    // namespace URIs used in GSDML documents or every Select would return nothing.
                    XmlNamespaceManager nsmgr = new XmlNamespaceManager(iterator.NameTable);
                    nsmgr.AddNamespace("gsddef", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                    nsmgr.AddNamespace("gsdbase", "http://www.profibus.com/GSDML/2003/11/Primitives");
                    nsmgr.AddNamespace("gsdprim", "http://www.profibus.com/Common/2003/11/Primitives");
                    nsmgr.AddNamespace("gsdxsd", "http://www.w3.org/2001/XMLSchema");
                    nsmgr.AddNamespace("gsdxsi", "http://www.w3.org/2001/XMLSchema-instance");
                    if (Expressions == null) Expressions = new Hashtable();
                    XPathExpression expr;
                    expr = iterator.Compile("//gsddef:VirtualSubmoduleList/gsddef:VirtualSubmoduleItem");
                    // Each compiled expression needs the namespace manager as its context,
                    // otherwise the gsddef prefix cannot be resolved when it is evaluated.
                    expr.SetContext(nsmgr);
                    Expressions.Add("VirtualSubmoduleItem", expr);
                    expr = iterator.Compile("//gsddef:ModuleList/gsddef:ModuleItem");
                    expr.SetContext(nsmgr);
                    Expressions.Add("ModuleItem", expr);
                    expr = iterator.Compile("//gsddef:DeviceAccessPointList/gsddef:DeviceAccessPointItem");
                    expr.SetContext(nsmgr);
                    Expressions.Add("DeviceAccessPointItem", expr);
                    expr = iterator.Compile("//gsddef:ISO15745Profile/gsddef:ProfileBody");
                    expr.SetContext(nsmgr);
                    Expressions.Add("ProfileBody", expr);

                    // Matches Family elements anywhere in the document; the "//" prefix used by
                    // all of these expressions makes them independent of the node they are run
                    // from.
                    expr = iterator.Compile("//gsddef:Family");
                    expr.SetContext(nsmgr);
                    Expressions.Add("Family", expr);
                    expr = iterator.Compile("//gsddef:CategoryList/gsddef:CategoryItem");
                    expr.SetContext(nsmgr);
                    Expressions.Add("CategoryItem", expr);
                    expr = iterator.Compile("//gsddef:GraphicsList/gsddef:GraphicItem");
                    expr.SetContext(nsmgr);
                    Expressions.Add("GraphicItem", expr);
                    expr = iterator.Compile("//gsddef:ValueList/gsddef:ValueItem");
                    expr.SetContext(nsmgr);
                    Expressions.Add("ValueItem", expr);
                    expr = iterator.Compile("//gsddef:ChannelDiagList/gsddef:ChannelDiagItem");
                    expr.SetContext(nsmgr);
                    Expressions.Add("ChannelDiagItem", expr);
                    expr = iterator.Compile("//gsddef:UnitDiagTypeList/gsddef:UnitDiagTypeItem");
                    expr.SetContext(nsmgr);
                    Expressions.Add("UnitDiagTypeItem", expr);
                    expr = iterator.Compile("//gsddef:ExternalTextList/gsddef:Language");
                    expr.SetContext(nsmgr);
                    Expressions.Add("Language", expr);
                    expr = iterator.Compile("//gsddef:ExternalTextList/gsddef:PrimaryLanguage");
                    expr.SetContext(nsmgr);
                    Expressions.Add("PrimaryLanguage", expr);
                }
            }
            catch (XPathException)
            {
                ret = false;
            }
            
            return ret;
        }

        /// <summary>
        /// Order matters here: category, graphic and value item caches do not depend on language,
        /// the primary text table must exist before a language table is chosen, because it is the
        /// fallback. Returns false only when the document has no PrimaryLanguage block; an
        /// XPathException becomes InterpreterException.
        /// </summary>
        protected virtual bool InitCaches(String pathname, String language)
        {
            try
            {
                XPathNavigator nav = this.Gsd.CreateNavigator();

                this.CreateCategoryCache(nav);
                this.CreateGraphicsCache(nav);
                this.CreateValueItemCache(nav);
                if (!this.CreatePrimaryLangTextCache(nav))
                    return false;

                if (TextCache == null)
                {
                    // Exact, case-sensitive comparison: "en" reuses the primary table, but "EN"
                    // goes through the language search below.
                    if (language == DefaultLanguage)
                    {
                        TextCache = PrimaryTextCache;
                    }
                    else
                    {
                        this.CreateLangTextChache(nav, language, pathname);
                    }
                }
            }
            catch (XPathException xpe)
            {
                throw new InterpreterException("Exception in InitChaches", xpe);
            }

            return true;
        }

        /// <summary>
        /// Looks for texts in three places in turn: an ExternalTextList Language block in the
        /// document whose xml:lang starts with the requested code (compared without case), then a
        /// separate text file in a subfolder named after the language next to the GSDML file, and
        /// finally the primary-language table. Example: for "dev.xml" and "de" the separate file is
        /// named "dev-text-de.xml".
        /// </summary>
        private void CreateLangTextChache(XPathNavigator nav, String language, String pathname)
        {
            Boolean bFound = false;
            XPathNodeIterator itForLanguages = nav.Select((XPathExpression)Expressions["Language"]);
            while (itForLanguages.MoveNext())
            {
                String lang = itForLanguages.Current.XmlLang;
                // Only the first two letters are compared, so "de" matches xml:lang "de-AT" as
                // well as "de".
                lang = lang.Substring(0, 2);
                if (String.Compare(language, lang, true, CultureInfo.InvariantCulture) == 0)
                {
                    TextCache = null;
                    TextCache = new Hashtable();
                    XPathNavigator nav2 = itForLanguages.Current;
                    // The language iterator variable is reused for the Text children; the outer
                    // loop is left by the break below, so the outer iteration is never resumed.
                    itForLanguages = nav2.SelectChildren("Text", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                    while (itForLanguages.MoveNext())
                    {
                        String tId = itForLanguages.Current.GetAttribute("TextId", String.Empty);
                        String tValue = itForLanguages.Current.GetAttribute("Value", String.Empty);
                        // Hashtable.Add throws ArgumentException on a repeated TextId, so texts
                        // with duplicate IDs stop the build.
                        TextCache.Add(tId, tValue);
                    }
                    bFound = true;
                    break;
                }
            }

            if (!bFound)
            {
                System.IO.FileInfo fi = new FileInfo(pathname);
                String newPath = fi.DirectoryName + "\\\\" + language;
                if (Directory.Exists(newPath))
                {
                    // Throws ArgumentOutOfRangeException when the file name has no ".xml" part,
                    // because LastIndexOf then returns -1; the ordinal search is case-sensitive.
                    String fileNewPath = newPath + "\\\\" + fi.Name.Substring(0, fi.Name.LastIndexOf(".xml", StringComparison.Ordinal)) + "-text-" + language + ".xml";
                    if (File.Exists(fileNewPath))
                    {
                        TextCache = null;
                        TextCache = new Hashtable();

                        FileStream fs = null;
                        try
                        {
                            fs = new FileStream(fileNewPath, FileMode.Open, FileAccess.Read);
                            // Don't use SecureXmlDocument to load the stream.
                            // Because we couldn't manipulate XmlReaderSettings.XmlResolver of XmlDocument.

                            XmlTextReader xr = new Common.SecureXmlTextReader(fs);
                            // Streams through the whole file and takes every element named Text at
                            // any depth, whatever its namespace, reading its TextId and Value
                            // attributes.
                            while (xr.Read())
                            {
                                if (xr.NodeType == XmlNodeType.Element && xr.LocalName == "Text")
                                {
                                    String tId = xr.GetAttribute("TextId");
                                    String tValue = xr.GetAttribute("Value");
                                    TextCache.Add(tId, tValue);
                                }
                            }
                            bFound = true;
                        }
                        catch (XmlException xml)
                        {
                            // The half-filled table is discarded before the exception is raised.
                            TextCache = null;
                            throw new InterpreterException("The file '" + fileNewPath + "' could not be read.", xml);
                        }
                        finally
                        {
                            // Closes the file stream whether reading succeeded or failed.
                            if (fs != null)
                                fs.Close();
                        }
                    }
                }
            }

            if (!bFound)
            {
                // When no matching text is found anywhere, the primary-language texts are used, so
                // GetText still returns something in the document's own language.
                TextCache = PrimaryTextCache;
            }
        }

        /// <summary>
        /// Built once per document. Only the first PrimaryLanguage element is read; its Text
        /// children fill the table, and a duplicate TextId throws from Hashtable.Add.
        /// </summary>
        private bool CreatePrimaryLangTextCache(XPathNavigator nav)
        {
            if (PrimaryTextCache == null)
            {
                XPathNodeIterator nodes = nav.Select((XPathExpression)Expressions["PrimaryLanguage"]);

                if (nodes.Count == 0)
                {
                    return false;   //V1.2 devices don't have a primary language anymore.
                }
                PrimaryTextCache = new Hashtable();
                if (nodes.MoveNext())
                {
                    XPathNavigator nav2 = nodes.Current;
                    nodes = nav2.SelectChildren("Text", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                    while (nodes.MoveNext())
                    {
                        String tId = nodes.Current.GetAttribute("TextId", String.Empty);
                        String tValue = nodes.Current.GetAttribute("Value", String.Empty);
                        PrimaryTextCache.Add(tId, tValue);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Clone is needed because the iterator moves its Current navigator on each MoveNext;
        /// without it every cached entry would end up at the last node. A repeated ValueItem ID
        /// throws ArgumentException from Hashtable.Add.
        /// </summary>
        private void CreateValueItemCache(XPathNavigator nav)
        {
            if (this.ValueItemCache == null)
            {
                ValueItemCache = new Hashtable();
                XPathNodeIterator nodes = nav.Select((XPathExpression)Expressions["ValueItem"]);
                while (nodes.MoveNext())
                {
                    String id = nodes.Current.GetAttribute("ID", string.Empty);
                    ValueItemCache.Add(id, nodes.Current.Clone());
                }
            }
        }

        /// <summary>
        /// Same caching pattern as the value items, keyed by the GraphicItem ID attribute;
        /// PrepareGraphic rejects references that are not in this table.
        /// </summary>
        private void CreateGraphicsCache(XPathNavigator nav)
        {
            if (GraphicItemCache == null)
            {
                GraphicItemCache = new Hashtable();
                XPathNodeIterator nodes = nav.Select((XPathExpression)Expressions["GraphicItem"]);
                while (nodes.MoveNext())
                {
                    string id = nodes.Current.GetAttribute("ID", string.Empty);
                    GraphicItemCache.Add(id, nodes.Current.Clone());
                }
            }
        }

        /// <summary>
        /// Fills both category tables in one pass over the CategoryItem elements.
        /// </summary>
        private void CreateCategoryCache(XPathNavigator nav)
        {
            if (CategoryItemCache == null)
            {
                CategoryItemCache = new OrderedTable<string, XPathNavigator>();
                CategoryItemInfoTextCache = new OrderedTable<string, XPathNavigator>();
                XPathNodeIterator nodes = nav.Select((XPathExpression)Expressions["CategoryItem"]);
                while (nodes.MoveNext())
                {
                    String id = nodes.Current.GetAttribute("ID", string.Empty);
                    CategoryItemCache.Add(id, nodes.Current.Clone());

                    // Needed for DeviceIconCategoryName property.
                    // InfoText sometimes returns the module name instead of device name,
                    // because InfoText of the device is missing and CategoryItemInfoTextCache is empty.
                    XPathNodeIterator childNodes = nodes.Current.SelectChildren("InfoText", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                    if (childNodes.MoveNext())
                    {
                        CategoryItemInfoTextCache.Add(id, childNodes.Current.Clone());
                    }
                }
            }
        }
        
        /// <summary>
        /// When gsddocstream is given it is used as is and left open for the caller; otherwise the
        /// file at pathname is opened and closed again in the finally block. A missing file raises
        /// IOException, and malformed XML is turned into InterpreterException.
        /// </summary>
        protected virtual Boolean InitBuildProcess(Stream gsddocstream, String pathname, String language)
        {
            bool ret;
            FileStream fs = null;
            try
            {
                // Load the document
                Stream docStream;
                if (gsddocstream == null)
                {
                    if (!File.Exists(pathname)) throw new IOException("Can't find Gsd file with the given path: '" + pathname + "'!");
                    fs = new FileStream(pathname, FileMode.Open, FileAccess.Read);
                    docStream = fs;
                }
                else docStream = gsddocstream;

				SecureXmlDocument xd = new SecureXmlDocument();
                // The builder keeps the document object exposed by the wrapper, and all later
                // navigators are created from it.
                this.Gsd = xd.Doc;
                xd.Load(docStream);

                // init required variables
                ret = InitExpressions();
                if (!ret)
                {
                    return false;
                }

                // create caches for fast processing
                ret = InitCaches(pathname, language);
                if (!ret)
                {
                    return false;
                }
            }
            catch (XmlException ioe)
            {
                throw new InterpreterException("Error in InitBuildProcess", ioe);
            }       
            finally
            {
                if (fs != null) 
                    fs.Close();
            }

            return ret;
        }

        /// <summary>
        /// Common dispatcher for every model object: the Prepare method for the given name collects
        /// values into a Hashtable, then the matching object copies them in through Fill. A
        /// PreparationException from Prepare or a false Fill result yields null after a debug
        /// assertion, and the caller then throws CreationException. Other exceptions, including
        /// CreationException from a nested call and ArgumentException for an unknown name, pass
        /// through.
        /// </summary>
        protected virtual Object CreateGsdObject(String name, XPathNavigator nav)
        {
            Boolean bRet;
            Hashtable hash = new Hashtable();
            GsdObject gsdo;
            try
            {
                switch (name)
                {
                    #region Structure model
                    case "DeviceStructureElement":
                        this.PrepareDeviceStructureElement(nav, ref hash);
                        gsdo = new PnConfigLib.Gsd.Interpreter.Structure.DeviceStructureElement();
                        break;
                    case "AccessPointStructureElement":
                        this.PrepareAccessPointStructureElement(nav, ref hash);
                        gsdo = new PnConfigLib.Gsd.Interpreter.Structure.AccessPointStructureElement();
                        break;
                    case "ModuleStructureElement":
                        this.PrepareModuleStructureElement(nav, ref hash);
                        gsdo = new PnConfigLib.Gsd.Interpreter.Structure.ModuleStructureElement();
                        break;
                    #endregion

                    #region Common model
                    case "Device":
                        this.PrepareDevice(nav, ref hash);
                        gsdo = new PnConfigLib.Gsd.Interpreter.Common.DeviceObject();
                        break;
                    case "DeviceAccessPoint":
                        this.PrepareDeviceAccessPoint(nav, ref hash);
                        gsdo = new PnConfigLib.Gsd.Interpreter.Common.DeviceAccessPoint();
                        break;
                    case "Module":
                        this.PrepareModule(nav, ref hash);
                        gsdo = new PnConfigLib.Gsd.Interpreter.Common.Module();
                        break;
                    case "VirtualSubmodule":
                        this.PrepareVirtualSubmodule(nav, ref hash);
                        gsdo = new PnConfigLib.Gsd.Interpreter.Common.VirtualSubmodule();
                        break;

                    case "ChannelDiagnostic":
                        this.PrepareChannelDiagnostic(nav, ref hash);
                        gsdo = new PnConfigLib.Gsd.Interpreter.Common.ChannelDiagnostic();
                        break;
                    case "UnitDiagnosticType":
                        this.PrepareUnitDiagnosticType(nav, ref hash);
                        gsdo = new PnConfigLib.Gsd.Interpreter.Common.UnitDiagnosticType();
                        break;
					case "DeviceInfo":
						this.PrepareDeviceInfo(nav, ref hash);
						gsdo = new PnConfigLib.Gsd.Interpreter.Common.DeviceInfo();
                        break;
					case "ModuleInfo":
						this.PrepareModuleInfo(nav, ref hash);
						gsdo = new PnConfigLib.Gsd.Interpreter.Common.ModuleInfo();
                        break;
                    case "Graphic":
                        this.PrepareGraphic(nav, ref hash);
                        gsdo = new PnConfigLib.Gsd.Interpreter.Common.Graphic();
                        break;

                    case "IOData":
                        this.PrepareIOData(nav, ref hash);
                        gsdo = new PnConfigLib.Gsd.Interpreter.Common.IOData();
                        break;
                    case "DataItem":
                        this.PrepareDataItem(nav, ref hash);
                        gsdo = new PnConfigLib.Gsd.Interpreter.Common.DataItem();
                        break;

                    case "ParameterRecordData":
                        this.PrepareParameterRecordData(nav, ref hash);
                        gsdo = new PnConfigLib.Gsd.Interpreter.Common.ParameterRecordData();
                        break;
                    case "ConstData":
                        this.PrepareConstData(nav, ref hash);
                        gsdo = new PnConfigLib.Gsd.Interpreter.Common.ConstData();
                        break;
                    case "RefData":
                        this.PrepareRefData(nav, ref hash);
                        gsdo = new PnConfigLib.Gsd.Interpreter.Common.RefData();
                        break;
                    case "IOConfigData":
                        this.PrepareIOConfigData(nav, ref hash);
                        gsdo = new PnConfigLib.Gsd.Interpreter.Common.IOConfigData();
                        break;
                    case "TimingProperties":
                        this.PrepareTimingProperties(nav, ref hash);
                        gsdo = new PnConfigLib.Gsd.Interpreter.Common.TimingProperties();
                        break;
                    case "ApplicationRelations":
                        this.PrepareApplicationRelations(nav, ref hash);
                        gsdo = new PnConfigLib.Gsd.Interpreter.Common.ApplicationRelations();
                        break;

                    case "ModulePlugData":
                        this.PrepareModulePlugData(nav, ref hash);
                        gsdo = new PnConfigLib.Gsd.Interpreter.Common.ModulePlugData();
                        break;
                    #endregion

                    default:
                        throw new ArgumentException("No Gsd object with name '" + name + "' found!");
                }

                // Fill decides whether the collected values are acceptable; a false result is
                // turned into a PreparationException and handled by the catch below.
                bRet = gsdo.Fill(hash);
                if (!bRet) throw new PreparationException(name + " couldn't be filled with data!");
            }
            catch (PreparationException)
            {
                // Stops debug builds at this point; in release builds only the null result reports
                // the failure.
                Debug.Assert(false);
                gsdo = null;
            }

            return gsdo;
		}

		/// <summary>
		/// Resolves an element's TextId attribute to display text: first in the selected language
		/// table, then in the primary table. A missing TextId, an ID found in neither table, or an
		/// XML/XPath error all return an empty string, never null.
		/// </summary>
		protected virtual String GetText(XPathNavigator nav)
        {
            try
            {
                String value = nav.GetAttribute("TextId", String.Empty);
                if (string.IsNullOrEmpty(value))
                {
                    return string.Empty;
                }

                // When TextCache and PrimaryTextCache are the same table, the second lookup finds
                // the same result and adds nothing.
                if (TextCache.ContainsKey(value))
                {
                    return (String)TextCache[value];
                }
                else if (PrimaryTextCache.ContainsKey(value))
                {
                    return (string)PrimaryTextCache[value];
                }
            }
            catch (XmlException)
            {
                return String.Empty;
            }
            catch (XPathException)
            {
                return String.Empty;
            }
            return String.Empty;
        }

        /// <summary>
        /// Turns the Assign children of one ValueItem into ValueItem objects, converting each
        /// Content to the given data type. The result is cached under the ID followed by the type
        /// name, e.g. "V1" and GSDInteger8 give "V1GSDInteger8", so the same ID with another type
        /// is converted separately. Returns null when a ValueItem cannot be filled; any exception,
        /// including an unknown ID, becomes InterpreterException.
        /// </summary>
        protected virtual Hashtable GetValueItemObjectCache(String valuegsdid, GSDI.DataTypes type)
        {
            Hashtable retTable = new Hashtable();
            try
            {
                // Both tables are created on demand because ClearMemberVariables sets them to null
                // after each build.
                if (this.ValueItemObjectCache == null) this.ValueItemObjectCache = new Hashtable();
                if (this.ValueItemObjectListCache == null) this.ValueItemObjectListCache = new Hashtable();
                String key = valuegsdid + type;
                if (this.ValueItemObjectCache.ContainsKey(key))
                    return (Hashtable)this.ValueItemObjectCache[key];

                Hashtable hash = new Hashtable();
                // This table is reused for every Assign; all three keys are overwritten in each
                // pass before Fill.
                hash.Add("Value", null);
                hash.Add("Text", null);
                hash.Add("TextID", null);
                XPathNavigator nav = (XPathNavigator)this.ValueItemCache[valuegsdid];
                XPathNodeIterator inextlevel = nav.SelectDescendants("Assign", "http://www.profibus.com/GSDML/2003/11/DeviceProfile", false);
                ValueItem vi;
                ArrayList arrayListValueItemObjectCache = new ArrayList();
                while (inextlevel.MoveNext())
                {
                    hash["Text"] = this.GetText(inextlevel.Current);
                    hash["TextID"] = inextlevel.Current.GetAttribute("TextId", String.Empty);
                    string inp = inextlevel.Current.GetAttribute("Content", String.Empty);
                    // Assignments whose Content cannot be converted to the requested type give
                    // null and are skipped, so they are absent from both caches.
                    hash["Value"] = Enums.GetDataTypeObject(inp, type);
                    if (hash["Value"] != null)
                    {
                        vi = new ValueItem();
                        Boolean bRet = vi.Fill(hash);
                        if (!bRet)
                        {
                            // Nothing is cached in this case, so a later call for the same key
                            // converts the assignments again.
                            return null;
                        }
                        // Keeps only the first Assign for each converted value; later duplicates
                        // are left out of both the lookup table and the ordered list.
                        if (!retTable.ContainsKey(vi.Value))
                        {
                            retTable.Add(vi.Value, vi);
                            arrayListValueItemObjectCache.Add(vi);
                        }
                    }
                }
                // Both caches are written under the same key so that PrepareRefDataConcreteValues
                // can find the ordered list for a table it received from here.
                this.ValueItemObjectCache.Add(key, retTable);
                this.ValueItemObjectListCache.Add(key, arrayListValueItemObjectCache);
            }
            catch (Exception ex)
            {
                throw new InterpreterException("Cannot get ValueItem for ID '" + valuegsdid + "' and type '" + type + "'", ex);
            }

            return retTable;
        }
        #endregion

        #region Structure-model
        /// <summary>
        /// Fills the values shared by all structure elements. Every key is added with null first,
        /// so Fill always finds the full key set even when the XML lacks an element or attribute.
        /// Ident numbers are hex strings with a two-character prefix, e.g. "0x00000010" gives 16. A
        /// CategoryRef or SubCategory1Ref not found in the category cache, or missing compatibility
        /// information, throws PreparationException.
        /// </summary>
        protected virtual void PrepareStructureElement(XPathNavigator nav, ref Hashtable hash)
        {
            hash.Add("GsdID", null);
            hash.Add("IdentNumber", null);
            hash.Add("Name", null);
            hash.Add("NameTextID", null);
            hash.Add("InfoText", null);
            hash.Add("Category", null);
            hash.Add("CategoryGsdID", null);
            hash.Add("CategoryInfoText", null);
            hash.Add("CategoryInfoTextId", null);
            hash.Add("SubCategory1", null);
            hash.Add("SubCategory1GsdID", null);
            hash.Add("SubCategory1InfoText", null);
            hash.Add("SubCategory1InfoTextId", null);
            hash.Add("VendorName", null);
            hash.Add("OrderNumber", null);
            hash.Add("HardwareRelease", null);
            hash.Add("SoftwareRelease", null);
            hash.Add("MainFamily", null);
            hash.Add("MainFamilyAsEnum", null);
            hash.Add("ProductFamily", null);
            hash.Add("CompatibilityVersion", null);
            hash.Add("IsCompatible", null);

            // read adjustable common data
            String attr = nav.GetAttribute("ID", string.Empty);
            if (!string.IsNullOrEmpty(attr))
            {
                hash["GsdID"] = attr;
            }

            // Submodule elements carry SubmoduleIdentNumber, all others ModuleIdentNumber; if the
            // attribute is absent IdentNumber stays null.
            if (nav.LocalName == "SubmoduleItem" || nav.LocalName == "PortSubmoduleItem")
            {
                attr = nav.GetAttribute("SubmoduleIdentNumber", String.Empty);
                if (!String.IsNullOrEmpty(attr))
                {
                    // Substring(2) drops the prefix and the rest is parsed as hex; a value of
                    // fewer than two characters throws ArgumentOutOfRangeException and non-hex
                    // digits throw FormatException.
                    hash["IdentNumber"] = uint.Parse(attr.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
                }
            }
            else
            {
                attr = nav.GetAttribute("ModuleIdentNumber", string.Empty);
                if (!String.IsNullOrEmpty(attr))
                {
                    hash["IdentNumber"] = uint.Parse(attr.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
                }
            }

            // Name, info text, vendor, order number, releases, categories and family are all read
            // from the first ModuleInfo child; without one they stay null.
            XPathNodeIterator nextlevel = nav.SelectChildren("ModuleInfo", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            if (nextlevel.MoveNext())
            {
                XPathNavigator inavModuleInfo = nextlevel.Current;
                nextlevel = inavModuleInfo.SelectChildren("Name", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                if (nextlevel.MoveNext())
                {
                    hash["Name"] = this.GetText(nextlevel.Current);
                    hash["NameTextID"] = nextlevel.Current.GetAttribute("TextId", String.Empty);
                }
                nextlevel = inavModuleInfo.SelectChildren("InfoText", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                if (nextlevel.MoveNext())
                {
                    hash["InfoText"] = this.GetText(nextlevel.Current);
                }

                nextlevel = inavModuleInfo.SelectChildren("VendorName", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                if (nextlevel.MoveNext()) hash["VendorName"] = nextlevel.Current.GetAttribute("Value", string.Empty);

                nextlevel = inavModuleInfo.SelectChildren("OrderNumber", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                if (nextlevel.MoveNext()) hash["OrderNumber"] = nextlevel.Current.GetAttribute("Value", string.Empty);

                nextlevel = inavModuleInfo.SelectChildren("HardwareRelease", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                if (nextlevel.MoveNext()) hash["HardwareRelease"] = nextlevel.Current.GetAttribute("Value", string.Empty);

                nextlevel = inavModuleInfo.SelectChildren("SoftwareRelease", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                if (nextlevel.MoveNext()) hash["SoftwareRelease"] = nextlevel.Current.GetAttribute("Value", string.Empty);

                attr = inavModuleInfo.GetAttribute("CategoryRef", string.Empty);
                if (!String.IsNullOrEmpty(attr))
                {
                    if (!CategoryItemCache.ContainsKey(attr)) throw new PreparationException("Couldn't get CategoryItem with ID '" + attr + "'!");
                    hash["CategoryGsdID"] = attr;
                    // Category is the text of the CategoryItem's own TextId, while
                    // CategoryInfoText comes from that item's InfoText child, if it has one.
                    hash["Category"] = this.GetText(CategoryItemCache[attr]);
                    if (CategoryItemInfoTextCache.ContainsKey(attr))
                    {
                        hash["CategoryInfoText"] = this.GetText(CategoryItemInfoTextCache[attr]);
                    }
                    // The InfoText navigator is looked up again to get its raw TextId.
                    XPathNavigator nav4 = CategoryItemInfoTextCache[attr] as XPathNavigator;
                    if (nav4 != null)
                    {
                        attr = nav4.GetAttribute("TextId", string.Empty);
                        hash["CategoryInfoTextId"] = attr;
                    }
                }
                attr = inavModuleInfo.GetAttribute("SubCategory1Ref", String.Empty);
                if (!String.IsNullOrEmpty(attr))
                {
                    if (!CategoryItemCache.ContainsKey(attr)) throw new PreparationException("Couldn't get CategoryItem with ID '" + attr + "'!");
                    hash["SubCategory1GsdID"] = attr;
                    hash["SubCategory1"] = this.GetText(CategoryItemCache[attr]);
                    if (CategoryItemInfoTextCache.ContainsKey(attr))
                    {
                        hash["SubCategory1InfoText"] = this.GetText(CategoryItemInfoTextCache[attr]);
                    }
                    XPathNavigator nav4 = CategoryItemInfoTextCache[attr] as XPathNavigator;
                    if (nav4 != null)
                    {
                        attr = nav4.GetAttribute("TextId", String.Empty);
                        hash["SubCategory1InfoTextId"] = attr;
                    }
                }

                nextlevel = inavModuleInfo.SelectChildren("Family", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                if (nextlevel.MoveNext())
                {
                    attr = nextlevel.Current.GetAttribute("MainFamily", string.Empty);
                    hash["MainFamily"] = attr;
                    // MainFamily keeps the raw attribute text and MainFamilyAsEnum its converted
                    // form; AfterBuildActions later fills them from ancestors when empty.
                    hash["MainFamilyAsEnum"] = Enums.ConvertFamilyEnum(attr);
                    hash["ProductFamily"] = nextlevel.Current.GetAttribute("ProductFamily", String.Empty);
                }
            }

            // Compatibility information
            String supVersion;
            Boolean supIsCompatible;
            // "V1.0" and the builder's supported version go to Help.GetCompatibilityInfo, which
            // supplies CompatibilityVersion and IsCompatible for this element.
            Boolean bRet = Help.GetCompatibilityInfo(nav, "V1.0", this.SupportedGsdmlVersion, out supVersion, out supIsCompatible);
            if (!bRet) throw new PreparationException("Couldn't get compatibility info for '" + nav.LocalName + "' with ID '" + hash["GsdID"] + "'!");
            hash["CompatibilityVersion"] = supVersion;
            hash["IsCompatible"] = supIsCompatible;
        }

        /// <summary>
        /// Adds the Submodules key, which stays null here because this builder creates no submodule
        /// structure elements, then fills the shared values.
        /// </summary>
        protected virtual void PrepareModuleStructureElement(XPathNavigator nav, ref Hashtable hash)
        {
            hash.Add("Submodules", null);

            this.PrepareStructureElement(nav, ref hash);            
        }

        /// <summary>
        /// After the shared values, collects the modules referenced by ModuleItemRef descendants,
        /// leaving out those fixed in all their slots. Modules is left null when there are no
        /// references. Each referenced module must already be in SStore.Modules, which
        /// CreateStructureModel makes sure of by creating modules first.
        /// </summary>
        protected virtual void PrepareAccessPointStructureElement(XPathNavigator nav, ref Hashtable hash)
        {
            hash.Add("Submodules", null);
            hash.Add("Modules", null);

            this.PrepareStructureElement(nav, ref hash);

            XPathNodeIterator itForInnerModule = nav.SelectDescendants("ModuleItemRef", "http://www.profibus.com/GSDML/2003/11/DeviceProfile", false);
            if (itForInnerModule.Count > 0)
            {
                ArrayList modules = new ArrayList();
                while (itForInnerModule.MoveNext())
                {
                    string strFIS = itForInnerModule.Current.GetAttribute("FixedInSlots", String.Empty);
                    string strUIS = itForInnerModule.Current.GetAttribute("UsedInSlots", String.Empty);
                    string infomSIS = itForInnerModule.Current.GetAttribute("AllowedInSlots", String.Empty);
                    bool useModule = true;
                    // A module with FixedInSlots and neither UsedInSlots nor AllowedInSlots can
                    // only sit in its fixed slots, so it is left out of the list.
                    if (strFIS.Length != 0 && strUIS.Length == 0 && infomSIS.Length == 0)
                    {
                        useModule = false;
                    }
                    else if (strFIS.Length != 0 && strUIS.Length == 0 && infomSIS.Length != 0)
                    {
                        // When both FixedInSlots and AllowedInSlots are given, the module is left
                        // out only if both lists have the same length and match element by
                        // element. Example: fixed "1 2" and allowed "1 2" leaves it out; allowed
                        // "1 3" includes it at the first mismatch; lists of different length keep
                        // it included.
                        List<UInt32> alSIS = Common.ValueListHelper.SeparateUnsignedValueList(infomSIS);
                        List<UInt32> alFIS = Common.ValueListHelper.SeparateUnsignedValueList(strFIS);
                        if (alSIS.Count == alFIS.Count)
                        {
                            for (int i = 0; i < alSIS.Count; i++)
                            {
                                if (alSIS[i] == alFIS[i])
                                {
                                    useModule = false;
                                }
                                else
                                {
                                    useModule = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (useModule)
                    {
                        // Looks the module up by the ModuleItemTarget ID as written, without
                        // whitespace collapsing, in the structure store.
                        modules.Add(this.SStore.Modules[itForInnerModule.Current.GetAttribute("ModuleItemTarget", string.Empty)]);
                    }
                }
                modules.TrimToSize();
                hash["Modules"] = modules;
            }
        }

        /// <summary>
        /// Reads vendor and device identity from DeviceIdentity, family from DeviceFunction, and
        /// gives the device every structure access point created so far. VendorID and DeviceID are
        /// parsed like ident numbers: the first two characters are dropped and the rest is read as
        /// hex.
        /// </summary>
        protected virtual void PrepareDeviceStructureElement(XPathNavigator nav, ref Hashtable hash)
        {
            hash.Add("InfoText", null);
            hash.Add("VendorName", null);
            hash.Add("MainFamily", null);
            hash.Add("MainFamilyAsEnum", null);
            hash.Add("ProductFamily", null);
            hash.Add("VendorIdentNumber", null);
            hash.Add("DeviceIdentNumber", null);
            hash.Add("DeviceAccessPoints", null);

            XPathNavigator nav2 = null;
            XPathNodeIterator nodes;
            String attr = String.Empty;

            nodes = nav.SelectChildren("DeviceIdentity", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            if (nodes.MoveNext())
            {
                nav2 = nodes.Current;
                attr = nav2.GetAttribute("VendorID", String.Empty);
                hash["VendorIdentNumber"] = uint.Parse(attr.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
                attr = nav2.GetAttribute("DeviceID", String.Empty);
                hash["DeviceIdentNumber"] = uint.Parse(attr.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
            }

            // nav2 still points at DeviceIdentity here, so InfoText and VendorName are read from
            // under that element.
            nodes = nav2.SelectChildren("InfoText", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            if (nodes.MoveNext())
            {
                hash["InfoText"] = this.GetText(nodes.Current);
            }

            nodes = nav2.SelectChildren("VendorName", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            if (nodes.MoveNext()) hash["VendorName"] = nodes.Current.GetAttribute("Value", string.Empty);

            // nav2 is switched to DeviceFunction only if one exists; otherwise Family is searched
            // under DeviceIdentity.
            nodes = nav.SelectChildren("DeviceFunction", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            if (nodes.MoveNext())
            {
                nav2 = nodes.Current;
            }

            nodes = nav2.SelectChildren("Family", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            if (nodes.MoveNext())
            {
                attr = nodes.Current.GetAttribute("MainFamily", string.Empty);
                hash["MainFamily"] = attr;
                hash["MainFamilyAsEnum"] = Enums.ConvertFamilyEnum(attr);
                hash["ProductFamily"] = nodes.Current.GetAttribute("ProductFamily", String.Empty);
            }
            // The list is a snapshot of SStore.DeviceAccessPoints, so access points must be
            // created before the device.
            ArrayList arrayListModuleStructureElement = new ArrayList(this.SStore.DeviceAccessPoints.Count);
            foreach (GsdObject gsdo in this.SStore.DeviceAccessPoints)
            {
                arrayListModuleStructureElement.Add(gsdo);
            }
            hash["DeviceAccessPoints"] = arrayListModuleStructureElement;
        }

        /// <summary>
        /// No structure elements are created for submodules in this builder; derived builders can
        /// override this step.
        /// </summary>
        protected virtual void CreateSubmoduleStructureElements()
        {
        }

        /// <summary>
        /// Builds one ModuleStructureElement per ModuleItem and registers it by GsdID, so that
        /// access point preparation can find it.
        /// </summary>
        protected virtual void CreateModuleStructureElements()
        {
            XPathNavigator nav = this.Gsd.CreateNavigator();
            XPathNodeIterator nodes = nav.Select((XPathExpression)Expressions["ModuleItem"]);

            if (nodes != null)
            {
                while (nodes.MoveNext())
                {
                    string type = "ModuleStructureElement";
                    ModuleStructureElement module = (ModuleStructureElement)CreateGsdObject(type, nodes.Current);
                    if (module == null)
                        throw new CreationException("Object 'ModuleStructureElement' couldn't be created!");

                    this.SStore.Modules.Add(module.GsdID, module);
                }
            }
        }

        /// <summary>
        /// A document without DeviceAccessPointItem elements cannot produce a structure model, so
        /// it fails before any access point is built.
        /// </summary>
        protected virtual void CreateDeviceAccessPointStructureElements()
        {
            XPathNavigator nav = this.Gsd.CreateNavigator();
            XPathNodeIterator nodes = nav.Select((XPathExpression)Expressions["DeviceAccessPointItem"]);
            if (nodes.Count == 0)
                throw new CreationException("Elements 'DeviceAccessPointItem' aren't available from the actual GSDML file!");
            while (nodes.MoveNext())
            {
                string type = "AccessPointStructureElement";
                AccessPointStructureElement ap = (AccessPointStructureElement)this.CreateGsdObject(type, nodes.Current);
                if (ap == null) throw new CreationException("Object 'AccessPointStructureElement' couldn't be created!");
                
                // Registered under its GsdID; PrepareDeviceStructureElement later copies all
                // registered access points.
                this.SStore.DeviceAccessPoints.Add(ap.GsdID, ap);
            }
        }

        /// <summary>
        /// Only the first ProfileBody node is used to build the device.
        /// </summary>
        protected virtual void CreateDeviceStructureElement()
        {
            XPathNavigator nav = this.Gsd.CreateNavigator();
            XPathNodeIterator nodes = nav.Select((XPathExpression)Expressions["ProfileBody"]);
            if (nodes.Count == 0)
                throw new CreationException("Element 'ProfileBody' isn't available from the actual GSDML file!");
            if (nodes.MoveNext())
            {
                String instanceClass = "DeviceStructureElement";

                Object obj = this.CreateGsdObject(instanceClass, nodes.Current);

                if (obj == null)
                    throw new CreationException("Object 'DeviceStructureElement' couldn't be created!");
                this.SStore.Device = obj;
            }
        }
        #endregion


        #region Common-model
        /// <summary>
        /// Shared part of virtual submodules, modules and access points: ID, ident number, optional
        /// ModuleInfo object, optional graphics and compatibility information. The GsdID is
        /// trimmed, so store keys carry no outer whitespace.
        /// </summary>
        protected virtual void PrepareModuleObject(XPathNavigator nav, ref Hashtable hash)
        {
            hash.Add("GsdID", null);
            hash.Add("IdentNumber", null);
            hash.Add("Graphics", null);
            hash.Add("Info", null);
            hash.Add("CompatibilityVersion", null);
            hash.Add("IsCompatible", null);
            XPathNodeIterator nextlevel = null;
            string attr = nav.GetAttribute("ID", string.Empty);
            if (!string.IsNullOrEmpty(attr))
            {
                hash["GsdID"] = attr.Trim();
            }
            // SubmoduleIdentNumber wins when present; otherwise ModuleIdentNumber is used. The
            // result must have at least two characters, since Substring(2) and hex parsing run
            // without a check, e.g. "0x1F" gives 31.
            attr = nav.GetAttribute("SubmoduleIdentNumber", String.Empty);
            if (string.IsNullOrEmpty(attr))
            {
                attr = nav.GetAttribute("ModuleIdentNumber", string.Empty);
            }
            hash["IdentNumber"] = uint.Parse(attr.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
            Object obj = null;
            nextlevel = nav.SelectChildren("ModuleInfo", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            if (nextlevel.MoveNext())
            {
                // The nested call returns null on a PreparationException inside ModuleInfo
                // preparation, which is turned into a CreationException here so that it is not
                // swallowed again by the outer CreateGsdObject.
                obj = this.CreateGsdObject("ModuleInfo", nextlevel.Current);
                if (obj == null)
                    throw new CreationException("Object 'ModuleInfo' couldn't be created!");
            }
            hash["Info"] = obj;
            ArrayList arrayListGraphic = null;
            // Graphics stays null when there is no Graphics element or it has no GraphicItemRef
            // children; otherwise each reference becomes a Graphic object in document order.
            nextlevel = nav.SelectChildren("Graphics", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            if (nextlevel.MoveNext())
            {
                XPathNavigator afterGraphicsNav = nextlevel.Current;
                nextlevel = afterGraphicsNav.SelectChildren("GraphicItemRef", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                while (nextlevel.MoveNext())
                {
                    if (arrayListGraphic == null)
                        arrayListGraphic = new ArrayList(nextlevel.Count);
                    obj = this.CreateGsdObject("Graphic", nextlevel.Current);
                    if (obj == null)
                        throw new CreationException("Object 'Graphic' couldn't be created!");
                    arrayListGraphic.Add(obj);
                }
                hash["Graphics"] = arrayListGraphic;
            }

            // Compatibility information
            String supVersion;
            Boolean supIsCompatible;
            Boolean bRet = Help.GetCompatibilityInfo(nav, "V1.0", this.SupportedGsdmlVersion, out supVersion, out supIsCompatible);
            if (!bRet) throw new PreparationException("Couldn't get compatibility info for '" + nav.LocalName + "' with ID '" + hash["GsdID"] + "'!");
            hash["CompatibilityVersion"] = supVersion;
            hash["IsCompatible"] = supIsCompatible;
        }

        /// <summary>
        /// Extends the shared module data with exactly one IOData object and the parameter records.
        /// A virtual submodule without an IOData child, or whose IOData cannot be built, throws
        /// CreationException.
        /// </summary>
        protected virtual void PrepareVirtualSubmodule(XPathNavigator nav, ref Hashtable hash)
        {
            hash.Add("IOData", null);
            hash.Add("ParameterRecordData", null);

            this.PrepareModuleObject(nav, ref hash);

            XPathNodeIterator nextlevel;
            Object obj = null;

            nextlevel = nav.SelectChildren("IOData", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            if (nextlevel.MoveNext())
                obj = this.CreateGsdObject("IOData", nextlevel.Current);
            if (obj == null)
                throw new CreationException("Object 'IOData' couldn't be created!");
            hash["IOData"] = obj;

            ArrayList arrayListPRD = null;
            // Searches all descendants, so ParameterRecordDataItem elements are found at any depth
            // below the submodule; the list stays null when there are none.
            nextlevel = nav.SelectDescendants("ParameterRecordDataItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile", false);
            while (nextlevel.MoveNext())
            {
                if (arrayListPRD == null)
                    arrayListPRD = new ArrayList(nextlevel.Count);
                obj = this.CreateGsdObject("ParameterRecordData", nextlevel.Current);
                if (obj == null)
                    throw new CreationException("Object 'ParameterRecordData' couldn't be created!");
                arrayListPRD.Add(obj);
            }
            hash["ParameterRecordData"] = arrayListPRD;
        }

        /// <summary>
        /// Adds virtual submodule references looked up in CStore.VirtualSubmodules, so
        /// CreateVirtualSubmodules must have run first.
        /// </summary>
        protected virtual void PrepareModule(XPathNavigator nav, ref Hashtable hash)
        {
            hash.Add("VirtualSubmodules", null);

            this.PrepareModuleObject(nav, ref hash);

            XPathNodeIterator itForInnerSubmodules = nav.SelectDescendants("VirtualSubmoduleItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile", false);
            if (itForInnerSubmodules != null)
            {
                ArrayList submodules = new ArrayList();
                if (itForInnerSubmodules.MoveNext())
                {
                    // IDs are whitespace-collapsed the same way as the store keys written in
                    // CreateVirtualSubmodules, so that the lookup matches.
                    String value = Common.Help.CollapseWhitespace(itForInnerSubmodules.Current.GetAttribute("ID", String.Empty));
                    submodules.Add(this.CStore.VirtualSubmodules[value]);
                }
                hash["VirtualSubmodules"] = submodules;
            }
        }

        /// <summary>
        /// Builds the access point in a fixed order: shared module data, DAP attributes, virtual
        /// submodules, module list with per-module plug data, IO limits, the DAP's own plug data
        /// and application relations. Mandatory numeric attributes such as MinDeviceInterval and
        /// ObjectUUID_LocalIndex throw FormatException from XmlConvert when missing.
        /// </summary>
        protected virtual void PrepareDeviceAccessPoint(XPathNavigator nav, ref Hashtable hash)
        {
            hash.Add("PhysicalSlots", null);
            hash.Add("MinDeviceInterval", null);
            hash.Add("ImplementationType", null);
            hash.Add("DNSCompatibleName", null);
            hash.Add("ObjectUUIDLocalIndex", null);
            hash.Add("IsExtendedAddressAssignmentSupported", null);
            hash.Add("VirtualSubmodules", null);
            hash.Add("Modules", null);
            hash.Add("ModulePlugData", null);
            hash.Add("IOConfigData", null);
            hash.Add("ApplicationRelations", null);
            hash.Add("PlugData", null);

            // Added through the indexer rather than pre-added with null; the indexer adds the key
            // when it is new.
            hash["DeviceAccessSupported"] = true;
            this.PrepareModuleObject(nav, ref hash);

            XPathNodeIterator nextlevel;

            String attr = nav.GetAttribute("PhysicalSlots", String.Empty);
            // PhysicalSlots is a list string such as "0..7" that ValueListHelper expands into
            // unsigned slot numbers.
            hash["PhysicalSlots"] = Common.ValueListHelper.SeparateUnsignedValueList(attr);

            attr = nav.GetAttribute("MinDeviceInterval", String.Empty);
            hash["MinDeviceInterval"] = XmlConvert.ToUInt32(attr);

            attr = nav.GetAttribute("ImplementationType", String.Empty);
            hash["ImplementationType"] = attr;

            attr = nav.GetAttribute("DNS_CompatibleName", string.Empty);
            hash["DNSCompatibleName"] = attr;

            attr = nav.GetAttribute("ObjectUUID_LocalIndex", String.Empty);
            hash["ObjectUUIDLocalIndex"] = XmlConvert.ToUInt32(attr);

            attr = nav.GetAttribute("ExtendedAddressAssignmentSupported", String.Empty);
            // A missing ExtendedAddressAssignmentSupported attribute counts as false.
            hash["IsExtendedAddressAssignmentSupported"] = Common.Help.GetBool(attr, false);

            this.AddSubmodules2DAP(nav, ref hash);
            this.PrepareDAPModulePlugData(nav, ref hash);

            // IOConfigData is mandatory for an access point; a missing element or a failed build
            // throws CreationException.
            nextlevel = nav.SelectChildren("IOConfigData", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            Object obj = null;
            if (nextlevel.MoveNext())
                obj = this.CreateGsdObject("IOConfigData", nextlevel.Current);
            if (obj == null)
                throw new CreationException("Object 'IOConfigData' couldn't be created!");
            hash["IOConfigData"] = obj;

            // Get all <ModulePlugData> values, for all modules, which shall be in the slots at first
            obj = this.CreateGsdObject("ModulePlugData", nav);
            if (obj == null)
                throw new CreationException("Object 'ModulePlugData' couldn't be created!");
            hash["PlugData"] = obj;


            // ApplicationRelations is optional: absent means null, but if present and it fails to
            // build, a CreationException is raised.
            nextlevel = nav.SelectChildren("ApplicationRelations", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            obj = null;
            if (nextlevel.MoveNext())
            {
                obj = this.CreateGsdObject("ApplicationRelations", nextlevel.Current);
                if (obj == null)
                    throw new CreationException("Object 'ApplicationRelations' couldn't be created!");
            }
            hash["ApplicationRelations"] = obj;
        }

        /// <summary>
        /// An access point must contain at least one VirtualSubmoduleItem somewhere below it,
        /// otherwise PreparationException is thrown. The submodule is looked up in CStore by its
        /// whitespace-collapsed ID.
        /// </summary>
        protected virtual void AddSubmodules2DAP(XPathNavigator nav, ref Hashtable hash)
        {
            XPathNodeIterator itSubmodule = nav.SelectDescendants("VirtualSubmoduleItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile", false);
            if (itSubmodule.Count == 0)
                throw new PreparationException("VirtualSubmoduleItem node couldn't be found in the Gsd file for the '" + nav.LocalName + "' element!");

            ArrayList arrayList = new ArrayList();
            if (itSubmodule.MoveNext())
            {
                String refID = Common.Help.CollapseWhitespace(itSubmodule.Current.GetAttribute("ID", String.Empty));
                arrayList.Add(this.CStore.VirtualSubmodules[refID]);
                if (arrayList.Count == 0)
                    throw new PreparationException("VirtualSubmoduleItem node with ID '" + refID + "' couldn't be found in the Gsd file for the '" + nav.LocalName + "' element!");
            }
            hash["VirtualSubmodules"] = arrayList;
        }

        /// <summary>
        /// Each ModuleItemRef below the access point must name a module already in CStore.Modules;
        /// the module goes into Modules in document order and its plug data goes into a list sorted
        /// by module ID. Having no ModuleItemRef at all throws PreparationException.
        /// </summary>
        protected virtual void PrepareDAPModulePlugData(XPathNavigator nav, ref Hashtable hash)
        {
            XPathNodeIterator itForInnerSubmodules = nav.SelectDescendants("ModuleItemRef", "http://www.profibus.com/GSDML/2003/11/DeviceProfile", false);
            if (itForInnerSubmodules.Count == 0)
                throw new PreparationException("ModuleItemRef node couldn't be found in the Gsd file for the '" + nav.LocalName + "' element!");

            ArrayList arrayListModules = new ArrayList(itForInnerSubmodules.Count);
            SortedList slModulePlugData = new SortedList(itForInnerSubmodules.Count);

            while (itForInnerSubmodules.MoveNext())
            {
                // Collapsing whitespace makes the ID comparable with the module store keys, which
                // were trimmed in PrepareModuleObject.
                string id = Common.Help.CollapseWhitespace(itForInnerSubmodules.Current.GetAttribute("ModuleItemTarget", String.Empty));
                if (!this.CStore.Modules.ContainsKey(id)) // note: there may be duplicate IDs now, #422545
                    throw new PreparationException("Couldn't get Module from store with ID '" + id + "'!");
                arrayListModules.Add(this.CStore.Modules[id]);

                // Get all <ModulePlugData> values, for all modules, which could be plugged into the slots.
                // Is used, when a dialog is opened, with all possible modules, and one has to select a module.
                // Then the related PRD can be set.
                Object obj = this.CreateGsdObject("ModulePlugData", itForInnerSubmodules.Current);
                if (obj == null)
                    throw new CreationException("Object 'ModulePlugData' couldn't be created!");
                // SortedList orders entries by key, so ModulePlugData is sorted by module ID, not
                // by document order.
                slModulePlugData.Add(id, obj);
            }
            hash["Modules"] = arrayListModules;
            hash["ModulePlugData"] = slModulePlugData;
        }

		/// <summary>
		/// Combines device info, all common access points created so far, device-wide channel and
		/// unit diagnostics and category text IDs. The diagnostic lists stay null when the document
		/// has none of those items.
		/// </summary>
		protected virtual void PrepareDevice(XPathNavigator nav, ref Hashtable hash)
        {
            hash.Add("Info", null);
            hash.Add("DeviceAccessPoints", null);
            hash.Add("ChannelDiagnostics", null);
            hash.Add("UnitDiagnosticTypes", null);

            // DeviceInfo is read from the ProfileBody node itself; its preparation goes down to
            // DeviceIdentity and DeviceFunction.
            Object obj = this.CreateGsdObject("DeviceInfo", nav);
            if (obj == null)
                throw new CreationException("Object 'DeviceInfo' couldn't be created!");
            hash["Info"] = obj;

            ArrayList arrayListDeviceAccessPoints = new ArrayList(CStore.DeviceAccessPoints.Count);
            foreach (GsdObject gsdo in CStore.DeviceAccessPoints)
            {
                arrayListDeviceAccessPoints.Add(gsdo);
            }
            hash["DeviceAccessPoints"] = arrayListDeviceAccessPoints;
            arrayListDeviceAccessPoints = null;

            ArrayList arrayListChannelDiagnostics = null;
            // The expression starts with "//", so diagnostics are collected from the whole
            // document, not only from below this node.
            XPathNodeIterator itForChannelDiagnostics = nav.Select((XPathExpression)Expressions["ChannelDiagItem"]);
            while (itForChannelDiagnostics.MoveNext())
            {
                if (arrayListChannelDiagnostics == null)
                    arrayListChannelDiagnostics = new ArrayList(itForChannelDiagnostics.Count);
                obj = this.CreateGsdObject("ChannelDiagnostic", itForChannelDiagnostics.Current);
                if (obj == null)
                    throw new CreationException("Object 'ChannelDiagnostic' couldn't be created!");
                arrayListChannelDiagnostics.Add(obj);
            }
            hash["ChannelDiagnostics"] = arrayListChannelDiagnostics;
            arrayListChannelDiagnostics = null;

            ArrayList arrayListUnitDiagnosticType = null;
            XPathNodeIterator itForUnitDiagnosticType = nav.Select((XPathExpression)Expressions["UnitDiagTypeItem"]);
            while (itForUnitDiagnosticType.MoveNext())
            {
                if (arrayListUnitDiagnosticType == null)
                    arrayListUnitDiagnosticType = new ArrayList(itForUnitDiagnosticType.Count);
                obj = this.CreateGsdObject("UnitDiagnosticType", itForUnitDiagnosticType.Current);
                if (obj == null)
                    throw new CreationException("Object 'UnitDiagnosticType' couldn't be created!");
                arrayListUnitDiagnosticType.Add(obj);
            }
            hash["UnitDiagnosticTypes"] = arrayListUnitDiagnosticType;
            arrayListUnitDiagnosticType = null;

            ArrayList arrayListCategoryId = null;
            if (this.CategoryItemCache != null)
            {
                arrayListCategoryId = new ArrayList(itForUnitDiagnosticType.Count);
                // Collects the TextId attribute of every cached CategoryItem, in the order the
                // items were cached.
                foreach (XPathNavigator item in this.CategoryItemCache)
                {
                    string textId = item.GetAttribute("TextId", string.Empty);
                    arrayListCategoryId.Add(textId);
                }
            }
            // Added here, not pre-added with null, because the key is filled only at the end; when
            // the category cache is null the value is null.
            hash.Add("CategoryGsdID", arrayListCategoryId);
            arrayListCategoryId = null;
        }

        /// <summary>
        /// Identity and info text come from DeviceIdentity, family from DeviceFunction when
        /// present. If DeviceFunction is missing, nav2 stays on DeviceIdentity and Family is
        /// searched there.
        /// </summary>
        protected virtual void PrepareDeviceInfo(XPathNavigator nav, ref Hashtable hash)
        {
            hash.Add("InfoText", null);
            hash.Add("InfoTextID", null);
            hash.Add("VendorName", null);
            hash.Add("MainFamily", null);
            hash.Add("MainFamilyAsEnum", null);
            hash.Add("ProductFamily", null);
            hash.Add("VendorIdentNumber", null);
            hash.Add("DeviceIdentNumber", null);

            XPathNavigator nav2 = null;
            String attr;
            XPathNodeIterator nextlevel = nav.SelectChildren("DeviceIdentity", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            if (nextlevel.MoveNext())
            {
                nav2 = nextlevel.Current;
                attr = nav2.GetAttribute("VendorID", String.Empty);
                // Hex with a two-character prefix, e.g. "0x002A" gives 42.
                hash["VendorIdentNumber"] = uint.Parse(attr.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
                attr = nav2.GetAttribute("DeviceID", String.Empty);
                hash["DeviceIdentNumber"] = uint.Parse(attr.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
            }

            nextlevel = nav2.SelectChildren("InfoText", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            if (nextlevel.MoveNext())
            {
                hash["InfoText"] = this.GetText(nextlevel.Current);
                // The InfoText's TextId is stored under the NameTextID key, which is added by the
                // indexer because it was not pre-added above.
                hash["NameTextID"] = nextlevel.Current.GetAttribute("TextId", String.Empty);
            }
            nextlevel = nav2.SelectChildren("VendorName", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            if (nextlevel.MoveNext()) hash["VendorName"] = nextlevel.Current.GetAttribute("Value", string.Empty);
            nextlevel = nav.SelectChildren("DeviceFunction", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            if (nextlevel.MoveNext())
            {
                nav2 = nextlevel.Current;
            }

            nextlevel = nav2.SelectChildren("Family", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            if (nextlevel.MoveNext())
            {
                attr = nextlevel.Current.GetAttribute("MainFamily", string.Empty);
                hash["MainFamily"] = attr;
                hash["MainFamilyAsEnum"] = Enums.ConvertFamilyEnum(attr);
                hash["ProductFamily"] = nextlevel.Current.GetAttribute("ProductFamily", String.Empty);
            }
        }

        /// <summary>
        /// ErrorType is mandatory and decimal; a missing value throws FormatException from
        /// XmlConvert. Name and Help keep both the resolved text and the raw TextId.
        /// </summary>
        protected virtual void PrepareChannelDiagnostic(XPathNavigator nav, ref Hashtable hash)
        {
            hash.Add("ErrorType", null);
            hash.Add("Name", null);
            hash.Add("NameTextID", null);
            hash.Add("Help", null);
            hash.Add("HelpTextId", null);

            XPathNodeIterator nextlevel;
            String attr = nav.GetAttribute("ErrorType", String.Empty);
            hash["ErrorType"] = XmlConvert.ToUInt32(attr);
            nextlevel = nav.SelectChildren("Name", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            if (nextlevel.MoveNext())
            {
                hash["Name"] = this.GetText(nextlevel.Current);
                hash["NameTextID"] = nextlevel.Current.GetAttribute("TextId", string.Empty);
            }
            nextlevel = nav.SelectChildren("Help", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            if (nextlevel.MoveNext())
            {
                hash["Help"] = this.GetText(nextlevel.Current);
                hash["HelpTextId"] = nextlevel.Current.GetAttribute("TextId", string.Empty);
            }
        }

        /// <summary>
        /// UserStructureIdentifier is mandatory. Each Ref child becomes a RefData object; Refs
        /// stays null when there are none.
        /// </summary>
        protected virtual void PrepareUnitDiagnosticType(XPathNavigator nav, ref Hashtable hash)
        {
            hash.Add("UserStructureIdentifier", null);
            hash.Add("Refs", null);

            String attr = nav.GetAttribute("UserStructureIdentifier", string.Empty);
            uint usi = XmlConvert.ToUInt32(attr);
            hash["UserStructureIdentifier"] = usi;

            ArrayList arrayListRefData = null;
            XPathNodeIterator nextlevel = nav.SelectChildren("Ref", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            while (nextlevel.MoveNext())
            {
                if (arrayListRefData == null)
                    arrayListRefData = new ArrayList(nextlevel.Count);
                Object obj = this.CreateGsdObject("RefData", nextlevel.Current);
                if (obj == null)
                    throw new CreationException("Object 'RefData' couldn't be created!");
                arrayListRefData.Add(obj);
            }
            hash["Refs"] = arrayListRefData;
        }

        /// <summary>
        /// Reads names, vendor data, categories and family directly from a ModuleInfo element. For
        /// each category both the CategoryItem's own TextId and its InfoText's TextId are kept, so
        /// texts can be looked up again in another language.
        /// </summary>
        protected virtual void PrepareModuleInfo(XPathNavigator nav, ref Hashtable hash)
        {
            hash.Add("Name", null);
            hash.Add("NameTextID", null);
            hash.Add("InfoText", null);
            hash.Add("InfoTextID", null);
            hash.Add("Category", null);
            hash.Add("CategoryGsdID", null);
            hash.Add("CategoryTextId", null);
            hash.Add("CategoryInfoText", null);
            hash.Add("CategoryInfoTextId", null);
            hash.Add("SubCategory1", null);
            hash.Add("SubCategory1TextId", null);
            hash.Add("SubCategory1GsdID", null);
            hash.Add("SubCategory1InfoText", null);
            hash.Add("SubCategory1InfoTextId", null);
            hash.Add("VendorName", null);
            hash.Add("OrderNumber", null);
            hash.Add("HardwareRelease", null);
            hash.Add("SoftwareRelease", null);
            hash.Add("MainFamily", null);
            hash.Add("MainFamilyAsEnum", null);
            hash.Add("ProductFamily", null);

            XPathNodeIterator nextlevel = nav.SelectChildren("Name", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            if (nextlevel.MoveNext())
            {
                hash["Name"] = this.GetText(nextlevel.Current);
                hash["NameTextID"] = nextlevel.Current.GetAttribute("TextId", string.Empty);
            }
            nextlevel = nav.SelectChildren("InfoText", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            if (nextlevel.MoveNext())
            {
                hash["InfoText"] = this.GetText(nextlevel.Current);
                hash["InfoTextID"] = nextlevel.Current.GetAttribute("TextId", string.Empty);
            }
            
            nextlevel = nav.SelectChildren("VendorName", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            if (nextlevel.MoveNext()) hash["VendorName"] = nextlevel.Current.GetAttribute("Value", string.Empty);
            nextlevel = nav.SelectChildren("OrderNumber", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            if (nextlevel.MoveNext()) hash["OrderNumber"] = nextlevel.Current.GetAttribute("Value", string.Empty);
            nextlevel = nav.SelectChildren("HardwareRelease", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            if (nextlevel.MoveNext()) hash["HardwareRelease"] = nextlevel.Current.GetAttribute("Value", string.Empty);
            nextlevel = nav.SelectChildren("SoftwareRelease", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            if (nextlevel.MoveNext()) hash["SoftwareRelease"] = nextlevel.Current.GetAttribute("Value", string.Empty);

            String attr = nav.GetAttribute("CategoryRef", String.Empty);
            if (!String.IsNullOrEmpty(attr))
            {
                // A reference to a category that is not in the cache makes CreateGsdObject return
                // null for ModuleInfo, and PrepareModuleObject then throws CreationException.
                if (!CategoryItemCache.ContainsKey(attr)) throw new PreparationException("Couldn't get CategoryItem with ID: '" + attr + "'!");
                hash["CategoryGsdID"] = attr;
                hash["Category"] = this.GetText(CategoryItemCache[attr]);
                XPathNavigator nav3 = CategoryItemCache[attr] as XPathNavigator;
                if (nav3 != null)
                {
                    String tmp_attr = nav3.GetAttribute("TextId", "");
                    hash["CategoryTextId"] = tmp_attr;
                }
                if (CategoryItemInfoTextCache.ContainsKey(attr))
                {
                    hash["CategoryInfoText"] = this.GetText(CategoryItemInfoTextCache[attr]);
                }
                // CategoryInfoTextId is set only when the category has an InfoText child.
                XPathNavigator nav4 = CategoryItemInfoTextCache[attr] as XPathNavigator;
                if (nav4 != null)
                {
                    attr = nav4.GetAttribute("TextId", string.Empty);
                    hash["CategoryInfoTextId"] = attr;
                }
            }
            attr = nav.GetAttribute("SubCategory1Ref", String.Empty);
            if (!String.IsNullOrEmpty(attr))
            {
                if (!CategoryItemCache.ContainsKey(attr)) throw new PreparationException("Couldn't get CategoryItem with ID: '" + attr + "'!");
                hash["SubCategory1GsdID"] = attr;
                hash["SubCategory1"] = this.GetText(CategoryItemCache[attr]);
                XPathNavigator nav3 = CategoryItemCache[attr] as XPathNavigator;
                if (nav3 != null)
                {
                    String tmp_attr = nav3.GetAttribute("TextId", "");
                    hash["SubCategory1TextId"] = tmp_attr;
                }
                if (CategoryItemInfoTextCache.ContainsKey(attr))
                {
                    hash["SubCategory1InfoText"] = this.GetText(CategoryItemInfoTextCache[attr]);
                }
                XPathNavigator nav4 = CategoryItemInfoTextCache[attr] as XPathNavigator;
                if (nav4 != null)
                {
                    attr = nav4.GetAttribute("TextId", string.Empty);
                    hash["SubCategory1InfoTextId"] = attr;
                }
            }
            // Family values stay null when ModuleInfo has no Family child; AfterBuildActions fills
            // them later from the enclosing element.
            nextlevel = nav.SelectChildren("Family", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            if (nextlevel.MoveNext())
            {
                attr = nextlevel.Current.GetAttribute("MainFamily", string.Empty);
                hash["MainFamily"] = attr;
                hash["MainFamilyAsEnum"] = Enums.ConvertFamilyEnum(attr);
                hash["ProductFamily"] = nextlevel.Current.GetAttribute("ProductFamily", String.Empty);
            }
        }

        /// <summary>
        /// Combines a GraphicItemRef with the cached GraphicItem it targets: the target ID and file
        /// come from the cached item, the Type from the reference. An unknown target throws
        /// PreparationException.
        /// </summary>
        protected virtual void PrepareGraphic(XPathNavigator nav, ref Hashtable hash)
        {
            hash.Add("GraphicGsdID", null);
            hash.Add("File", null);
            hash.Add("SVG", null);
            hash.Add("Type", null);

            String attr = nav.GetAttribute("GraphicItemTarget", string.Empty);
            if (!this.GraphicItemCache.ContainsKey(attr))
                throw new PreparationException("Couldn't get GraphicItem with ID: '" + attr + "'!");
            hash["GraphicGsdID"] = attr;

            XPathNavigator afterCacheNav = GraphicItemCache[attr] as XPathNavigator;
            attr = afterCacheNav.GetAttribute("GraphicFile", string.Empty);
            hash["File"] = attr;

            attr = nav.GetAttribute("Type", String.Empty);
            hash["Type"] = Enums.ConvertGraphicsTypeEnum(attr);

            // Takes the inner XML of the first Embedded descendant as SVG, but only when the
            // navigator is backed by an XmlNode; otherwise SVG stays null.
            XPathNodeIterator nodes = afterCacheNav.SelectDescendants("Embedded", "http://www.profibus.com/GSDML/2003/11/DeviceProfile", false);
            if (nodes.MoveNext())
            {
                var iHasNode = nodes.Current as IHasXmlNode;
                if (iHasNode != null)
                {
                    hash["SVG"] = iHasNode.GetNode().InnerXml;
                }
            }
        }

        /// <summary>
        /// MaxInputLength and MaxOutputLength are mandatory. MaxDataLength defaults to their sum,
        /// e.g. 10 and 20 give 30 when the attribute is absent.
        /// </summary>
        protected virtual void PrepareIOConfigData(XPathNavigator nav, ref Hashtable hash)
        {
            hash.Add("MaxInputLength", null);
            hash.Add("MaxOutputLength", null);
            hash.Add("MaxDataLength", null);

            String attr = nav.GetAttribute("MaxInputLength", string.Empty);
            hash["MaxInputLength"] = XmlConvert.ToUInt32(attr);

            attr = nav.GetAttribute("MaxOutputLength", string.Empty);
            hash["MaxOutputLength"] = XmlConvert.ToUInt32(attr);

            attr = nav.GetAttribute("MaxDataLength", string.Empty);
            if (String.IsNullOrEmpty(attr))
            {
                hash["MaxDataLength"] = (uint)hash["MaxInputLength"] + (uint)hash["MaxOutputLength"];
            }
            else
            {
                hash["MaxDataLength"] = XmlConvert.ToUInt32(attr);
            }
        }

        /// <summary>
        /// IOPS and IOCS lengths default to 1 when the attributes are absent. Input and Output
        /// sections each give a consistency and a DataItem list; a section that is missing leaves
        /// its keys null.
        /// </summary>
        protected virtual void PrepareIOData(XPathNavigator nav, ref Hashtable hash)
        {
            hash.Add("IOPSLength", null);
            hash.Add("IOCSLength", null);
            hash.Add("InputDataItems", null);
            hash.Add("OutputDataItems", null);
            hash.Add("InputConsistency", null);
            hash.Add("OutputConsistency", null);

            String attr = nav.GetAttribute("IOPS_Length", String.Empty);
            if (String.IsNullOrEmpty(attr))
            {
                hash["IOPSLength"] = (uint)1;
            }
            else hash["IOPSLength"] = Convert.ToUInt32(attr, CultureInfo.InvariantCulture);

            attr = nav.GetAttribute("IOCS_Length", String.Empty);
            if (String.IsNullOrEmpty(attr))
            {
                hash["IOCSLength"] = (uint)1;
            }
            else hash["IOCSLength"] = Convert.ToUInt32(attr, CultureInfo.InvariantCulture);

            Object obj;
            XPathNavigator nav2;
            ArrayList arrayListDataItem = null;
            XPathNodeIterator nextlevel = nav.SelectChildren("Input", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            if (nextlevel.MoveNext())
            {
                nav2 = nextlevel.Current;
                attr = nav2.GetAttribute("Consistency", String.Empty);
                if (!Enums.IsIODataConsistencyEnumValueConvertable(attr))
                {
                    // A consistency value that cannot be converted, including an empty one, falls
                    // back to GSDType.
                    hash["InputConsistency"] = GSDI.IOConsistencies.GSDType;
                }
                else hash["InputConsistency"] = Enums.ConvertIODataConsistencyEnum(attr);

                nextlevel = nav2.SelectChildren("DataItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                while (nextlevel.MoveNext())
                {
                    if (arrayListDataItem == null)
                        arrayListDataItem = new ArrayList(nextlevel.Count);
                    obj = this.CreateGsdObject("DataItem", nextlevel.Current);
                    if (obj == null)
                        throw new CreationException("Object 'DataItem' couldn't be created!");
                    arrayListDataItem.Add(obj);
                }
                hash["InputDataItems"] = arrayListDataItem;
            }
            // Reset so that the output items go into a new list instead of being appended to the
            // input list already stored in the table.
            arrayListDataItem = null;
            nextlevel = nav.SelectChildren("Output", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            if (nextlevel.MoveNext())
            {
                nav2 = nextlevel.Current;
                attr = nav2.GetAttribute("Consistency", String.Empty);
                if (!Enums.IsIODataConsistencyEnumValueConvertable(attr))
                {
                    hash["OutputConsistency"] = GSDI.IOConsistencies.GSDType;
                }
                else hash["OutputConsistency"] = Enums.ConvertIODataConsistencyEnum(attr);

                nextlevel = nav2.SelectChildren("DataItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                while (nextlevel.MoveNext())
                {
                    if (arrayListDataItem == null)
                        arrayListDataItem = new ArrayList(nextlevel.Count);
                    obj = this.CreateGsdObject("DataItem", nextlevel.Current);
                    if (obj == null)
                        throw new CreationException("Object 'DataItem' couldn't be created!");
                    arrayListDataItem.Add(obj);
                }
                hash["OutputDataItems"] = arrayListDataItem;
            }
        }

        /// <summary>
        /// Works out the data length in bits. Types with a fixed size get it from Enums; for types
        /// where that returns 0 the Length attribute in bytes is mandatory and multiplied by 8,
        /// e.g. Length 4 gives 32.
        /// </summary>
        protected virtual void PrepareDataItem(XPathNavigator nav, ref Hashtable hash)
        {
            hash.Add("Name", null);
            hash.Add("NameTextID", null);
            hash.Add("DataType", null);
            hash.Add("DataTypeAsString", null);
            hash.Add("UseAsBits", null);
            hash.Add("DataLength", null);

            hash["Name"] = this.GetText(nav);
            hash["NameTextID"] = nav.GetAttribute("TextId", string.Empty);
            String typeString = nav.GetAttribute("DataType", string.Empty);
            hash["DataType"] = Enums.ConvertDataItemTypeEnum(typeString);
            hash["DataTypeAsString"] = typeString;
            uint length = Enums.GetDataItemTypeBitLength(typeString);
            if (length == 0)
            {
                String lengthstr = nav.GetAttribute("Length", String.Empty);
                if (String.IsNullOrEmpty(lengthstr)) throw new PreparationException("If type of DataItem is 'OctetString' or 'VisibleString', the length attribute must be specified!");
                length = XmlConvert.ToUInt32(lengthstr) * 8;
            }
            hash["DataLength"] = length;

            String attr = nav.GetAttribute("UseAsBits", String.Empty);
            // A missing UseAsBits attribute counts as false.
            hash["UseAsBits"] = Common.Help.GetBool(attr, false);
        }
        
        /// <summary>
        /// TransferSequence defaults to 0. Index, Length, Name and constants come from
        /// PrepareRecordData, and each Ref child becomes a RefData object.
        /// </summary>
        protected virtual void PrepareParameterRecordData(XPathNavigator nav, ref Hashtable hash)
        {
            hash.Add("TransferSequence", null);
            hash.Add("Refs", null);

            this.PrepareRecordData(nav, ref hash);

            String attr = nav.GetAttribute("TransferSequence", String.Empty);
            if (String.IsNullOrEmpty(attr))
            {
                hash["TransferSequence"] = (uint)0;
            }
            else hash["TransferSequence"] = Convert.ToUInt32(attr, CultureInfo.InvariantCulture);

            ArrayList arrayListRD = null;
            XPathNodeIterator nextlevel = nav.SelectChildren("Ref", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            while (nextlevel.MoveNext())
            {
                if (arrayListRD == null)
                    arrayListRD = new ArrayList(nextlevel.Count);
                Object obj = this.CreateGsdObject("RefData", nextlevel.Current);
                if (obj == null)
                    throw new CreationException("Object 'RefData' couldn't be created!");
                arrayListRD.Add(obj);
            }
            hash["Refs"] = arrayListRD;
        }

        /// <summary>
        /// Index and Length are mandatory decimals; constants come from the Const children in
        /// document order, and Consts stays null when there are none.
        /// </summary>
        protected virtual void PrepareRecordData(XPathNavigator nav, ref Hashtable hash)
        {
            hash.Add("Index", null);
            hash.Add("Length", null);
            hash.Add("Name", null);
            hash.Add("NameTextID", null);
            hash.Add("Consts", null);

            String attr = nav.GetAttribute("Index", String.Empty);
            hash["Index"] = XmlConvert.ToUInt32(attr);
            attr = nav.GetAttribute("Length", String.Empty);
            hash["Length"] = XmlConvert.ToUInt32(attr);

            XPathNodeIterator nextlevel = nav.SelectChildren("Name", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            if (nextlevel.MoveNext())
            {
                hash["Name"] = this.GetText(nextlevel.Current);
                hash["NameTextID"] = nextlevel.Current.GetAttribute("TextId", string.Empty);
            }

            ArrayList arrayListConsts = null;
            nextlevel = nav.SelectChildren("Const", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            while (nextlevel.MoveNext())
            {
                if (arrayListConsts == null)
                    arrayListConsts = new ArrayList(nextlevel.Count);
                Object obj = this.CreateGsdObject("ConstData", nextlevel.Current);
                if (obj == null)
                    throw new CreationException("Object 'ConstData' couldn't be created!");
                arrayListConsts.Add(obj);
            }
            hash["Consts"] = arrayListConsts;
        }

        /// <summary>
        /// Data is a comma-separated list of hex values with a two-character prefix, e.g.
        /// "0x01,0xFF" gives 1 and 255. Tokens are not trimmed, so a space after a comma puts it
        /// into Substring and parsing fails. ByteOffset defaults to 0.
        /// </summary>
        protected virtual void PrepareConstData(XPathNavigator nav, ref Hashtable hash)
        {
            hash.Add("Values", null);
            hash.Add("ByteOffset", null);

            String attr = nav.GetAttribute("Data", string.Empty);
            ArrayList values = new ArrayList(attr.Split(",".ToCharArray()));
            ArrayList constValues = new ArrayList(values.Count);
            foreach (String value in values)
            {
                constValues.Add(uint.Parse(value.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture));
            }
            hash["Values"] = constValues;
            attr = nav.GetAttribute("ByteOffset", String.Empty);
            if (String.IsNullOrEmpty(attr))
            {
                hash["ByteOffset"] = (uint)0;
            }
            else hash["ByteOffset"] = XmlConvert.ToUInt32(attr);
        }

        /// <summary>
        /// Describes one parameter field: type, position, flags, optional default value and the
        /// allowed values. Numeric fields without a ValueItem, or whose ValueItem has no Assign
        /// entries, get a range (area) description; numeric fields with assignments get a list of
        /// concrete values. For other types Values and ValueType stay null.
        /// </summary>
        protected virtual void PrepareRefData(XPathNavigator nav, ref Hashtable hash)
        {
            hash.Add("DataType", null);
            hash.Add("ByteOffset", null);
            hash.Add("BitOffset", null);
            hash.Add("BitLength", null);
            hash.Add("IsChangeable", null);
            hash.Add("IsVisible", null);
            hash.Add("Name", null);
            hash.Add("NameTextID", null);
            hash.Add("Help", null);
            hash.Add("HelpTextId", null);
            hash.Add("ValueGsdID", null);
            hash.Add("DefaultValue", null);
            hash.Add("Values", null);
            hash.Add("ValueType", null);

            String attr = nav.GetAttribute("DataType", String.Empty);
            hash["DataType"] = Enums.ConvertDataTypeEnum(attr);
            Boolean IsDataTypeNumerical = Enums.IsDataTypeNumerical(attr);

            // Only BitArea reads its own BitLength, with 1 as default; other types take their
            // fixed bit length from Enums.
            if (attr == "BitArea")
            {
                attr = nav.GetAttribute("BitLength", String.Empty);
                if (String.IsNullOrEmpty(attr))
                {
                    hash["BitLength"] = (uint)1;
                }
                else
                {
                    // The result of TryParse is ignored, so an unreadable BitLength becomes 0; the
                    // same holds for ByteOffset and BitOffset below.
                    uint.TryParse(attr, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out uint lengthInBits);
                    hash["BitLength"] = lengthInBits;
                }
            }
            else hash["BitLength"] = Enums.GetDataTypeBitLength(attr);

            attr = nav.GetAttribute("ByteOffset", String.Empty);
            if (String.IsNullOrEmpty(attr))
            {
                hash["ByteOffset"] = (uint)0;
            }
            else
            {
                uint.TryParse(attr, NumberStyles.Any, CultureInfo.InvariantCulture, out uint byteOffset);
                hash["ByteOffset"] = byteOffset;
            }

            hash["Name"] = this.GetText(nav);
            hash["NameTextID"] = nav.GetAttribute("TextId", string.Empty);

            attr = nav.GetAttribute("BitOffset", String.Empty);
            if (String.IsNullOrEmpty(attr))
            {
                hash["BitOffset"] = (uint)0;
            }
            else
            {
                uint.TryParse(attr, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out uint bitOffset);
                hash["BitOffset"] = bitOffset;
            }

            attr = nav.GetAttribute("Changeable", String.Empty);
            // Changeable and Visible default to true when absent.
            hash["IsChangeable"] = Common.Help.GetBool(attr, true);

            attr = nav.GetAttribute("Visible", String.Empty);
            hash["IsVisible"] = Common.Help.GetBool(attr, true);

            GSDI.DataTypes type = (GSDI.DataTypes)hash["DataType"];
            attr = nav.GetAttribute("DefaultValue", String.Empty);
            // The default value is converted to the field's data type; it stays null when the
            // attribute is absent.
            if (!String.IsNullOrEmpty(attr)) hash["DefaultValue"] = Enums.GetDataTypeObject(attr, type);

            attr = nav.GetAttribute("AllowedValues", String.Empty);
            String sAllowedValues = attr;
            attr = nav.GetAttribute("ValueItemTarget", String.Empty);
            hash["ValueGsdID"] = attr;
            String sValueGsdID = attr;
            bool isAreaRequired = false;

            if (String.IsNullOrEmpty(sValueGsdID) && IsDataTypeNumerical)
                isAreaRequired = true;

            if (!String.IsNullOrEmpty(sValueGsdID))
            {
                if (!this.ValueItemCache.ContainsKey(sValueGsdID))
                    throw new PreparationException("Couldn't get ValueItem with ID: '" + sValueGsdID + "'!");
                XPathNavigator nav3 = (XPathNavigator)this.ValueItemCache[sValueGsdID];
                XPathNodeIterator nextlevel = nav3.SelectChildren("Help", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                if (nextlevel.MoveNext())
                {
                    hash["Help"] = this.GetText(nextlevel.Current);
                    hash["HelpTextId"] = nextlevel.Current.GetAttribute("TextId", string.Empty);
                }
                // A ValueItem without any Assign descendants provides only help text, so the
                // allowed values are treated as a range.
                nextlevel = nav3.SelectDescendants("Assign", "http://www.profibus.com/GSDML/2003/11/DeviceProfile", false);
                if (nextlevel.Count == 0)
                    isAreaRequired = true;
            }

            if (isAreaRequired)
            {
                this.PrepareRefDataArea(hash, type, sAllowedValues);
            }
            else if (IsDataTypeNumerical)
            {
                this.PrepareRefDataConcreteValues(hash, type, sAllowedValues, sValueGsdID);
            }
        }

        /// <summary>
        /// Builds the list of ValueItem objects allowed for the field. Without AllowedValues, all
        /// assignments are used in document order. Otherwise each space-separated token is a single
        /// value or a "min..max" range expanded one by one, and every resulting value must match an
        /// assignment. Example: "1..3" with assignments for 1, 2, 3 and 4 gives the items for 1, 2
        /// and 3.
        /// </summary>
        private void PrepareRefDataConcreteValues(Hashtable hash, GSDI.DataTypes type, String sAllowedValues, String sValueGsdID)
        {
            hash["ValueType"] = GSDI.ValueTypes.GSDConcrete;
            ArrayList arrayList = null;
            Hashtable hashOC = this.GetValueItemObjectCache(sValueGsdID, type);
            if (hashOC == null)
                throw new PreparationException("Couldn't get ValueItem with ID '" + sValueGsdID + "' and type '" + type + "'!");

            // The ordered list from the cache keeps document order; the fallback copies the table
            // values, whose order Hashtable does not define.
            if (String.IsNullOrEmpty(sAllowedValues))
            {
                string key = sValueGsdID + type;
                if (this.ValueItemObjectListCache.Contains(key))
                {
                    arrayList = (ArrayList)this.ValueItemObjectListCache[key];
                }
                else
                    arrayList = new ArrayList(hashOC.Values);
            }
            else
            {
                ArrayList allowedValueStringArray = new ArrayList(sAllowedValues.Split(" ".ToCharArray()));
                ArrayList allowedValues = new ArrayList(); // the pre-created value objects, according to the string values in allowedValueStringArray
                foreach (String allowedvalue in allowedValueStringArray)
                {
                    int index = allowedvalue.IndexOf("..", StringComparison.Ordinal);
                    if (index != -1)
                    {
                        String rangeMin = allowedvalue.Substring(0, index);
                        String rangeMax = allowedvalue.Substring(index + 2);

                        // Signed types are parsed as Int64 so that negative bounds such as "-5..5"
                        // work; all other types go through UInt64.
                        if (GSDI.DataTypes.GSDInteger8 == type || GSDI.DataTypes.GSDInteger16 == type || GSDI.DataTypes.GSDInteger32 == type || GSDI.DataTypes.GSDInteger64 == type)
                        {
                            long number = Int64.Parse(rangeMin, CultureInfo.InvariantCulture);
                            long numMax = Int64.Parse(rangeMax, CultureInfo.InvariantCulture);
                            if (numMax >= number)
                            {
                                // The span is the number of steps between bounds, e.g. -2..1 gives
                                // 3 and produces four values. A span equal to or larger than the
                                // number of assignments throws, since so many distinct values
                                // cannot all be assigned; a range with max below min adds nothing.
                                ulong span = unchecked((ulong)(numMax - number));
                                if (span >= (ulong)hashOC.Count)
                                    throw new PreparationException("AllowedValue range '" + allowedvalue + "' exceeds the assignment list with ValueGsdID '" + sValueGsdID + "'!");
                                for (ulong k = 0; k <= span; k++)
                                {
                                    long i = unchecked(number + (long)k);
                                    allowedValues.Add(Enums.GetDataTypeObject(i.ToString(CultureInfo.InvariantCulture), type));
                                }
                            }
                        }
                        else
                        {
                            ulong number = UInt64.Parse(rangeMin, CultureInfo.InvariantCulture);
                            ulong numMax = UInt64.Parse(rangeMax, CultureInfo.InvariantCulture);
                            if (numMax >= number)
                            {
                                ulong span = numMax - number;
                                if (span >= (ulong)hashOC.Count)
                                    throw new PreparationException("AllowedValue range '" + allowedvalue + "' exceeds the assignment list with ValueGsdID '" + sValueGsdID + "'!");
                                for (ulong k = 0; k <= span; k++)
                                {
                                    ulong i = number + k;
                                    allowedValues.Add(Enums.GetDataTypeObject(i.ToString(CultureInfo.InvariantCulture), type));
                                }
                            }
                        }
                    }
                    else
                        allowedValues.Add(Enums.GetDataTypeObject(allowedvalue, type));
                }

                // Get the valueitem object with referenced id, for every added allowed value.
                foreach (Object allowedValue in allowedValues)
                {
                    if (arrayList == null) arrayList = new ArrayList();
                    if (!hashOC.ContainsKey(allowedValue))
                        throw new PreparationException("AllowedValue item '" + allowedValue + "' not found in assignment list with ValueGsdID '" + sValueGsdID + "'!");

                    arrayList.Add(hashOC[allowedValue]);
                }
            }
            hash["Values"] = arrayList;
        }

        /// <summary>
        /// Builds AreaItem objects with a minimum and maximum for range-type fields. For GSDBit, or
        /// when no AllowedValues are given, the whole range of the data type from Enums is used;
        /// BitArea passes its BitLength to size that range. Otherwise each space-separated token
        /// gives one area: "0..100" gives 0 to 100, a single "5" gives 5 to 5.
        /// </summary>
        private void PrepareRefDataArea(Hashtable hash, GSDI.DataTypes type, String sAllowedValues)
        {
            hash["ValueType"] = GSDI.ValueTypes.GSDArea;
            ArrayList listAllowedValue = null;

            if (GSDI.DataTypes.GSDBit == type || String.IsNullOrEmpty(sAllowedValues))
            {                
                uint bitLength = 0;
                if (GSDI.DataTypes.GSDBitArea == type && hash["BitLength"] != null) bitLength = (uint)hash["BitLength"];
                String area = Enums.GetAreaByDataType(type, bitLength);
                listAllowedValue = new ArrayList();
                listAllowedValue.Add(area);
            }
            if (listAllowedValue == null) listAllowedValue = new ArrayList(sAllowedValues.Split(" ".ToCharArray()));

            ArrayList values = null;
            Hashtable hashArea = new Hashtable();
            hashArea.Add("MinValue", null);
            hashArea.Add("MaxValue", null);
            foreach (String allowedValue in listAllowedValue)
            {
                if (values == null) values = new ArrayList();
                String min, max;
                #region Common code 'min', 'max'
                int index = allowedValue.IndexOf("..", StringComparison.Ordinal);
                if (index != -1)
                {
                    min = allowedValue.Substring(0, index);
                    max = allowedValue.Substring(index + 2);
                }
                else
                {
                    min = allowedValue;
                    max = allowedValue;
                }
                #endregion
                // Both bounds are converted to the field's data type; if either conversion fails
                // the field cannot be described and PreparationException is thrown.
                hashArea["MinValue"] = Enums.GetDataTypeObject(min, type);
                hashArea["MaxValue"] = Enums.GetDataTypeObject(max, type);
                if (hashArea["MinValue"] == null || hashArea["MaxValue"] == null)
                    throw new PreparationException("Min- or MaxValue unavailable!");

                AreaItem ai = new AreaItem();
                Boolean bRet = ai.Fill(hashArea);
                if (!bRet) throw new PreparationException("AreaItem couldn't be filled with data!");
                values.Add(ai);
            }
            hash["Values"] = values;
        }

        /// <summary>
        /// Only the raw slot list strings are stored; the numeric slot keys are added as null, so
        /// whatever consumes them does its own parsing.
        /// </summary>
        protected virtual void PrepareModulePlugData(XPathNavigator nav, ref Hashtable hash)
        {
            hash.Add("FixedInSlots", null);
            hash.Add("UsedInSlots", null);
            hash.Add("AllowedInSlots", null);
            hash.Add("FixedInSlotsString", null);
            hash.Add("UsedInSlotsString", null);
            hash.Add("AllowedInSlotsString", null);

            String attr = nav.GetAttribute("FixedInSlots", String.Empty);
            if (!String.IsNullOrEmpty(attr)) hash["FixedInSlotsString"] = attr;

            attr = nav.GetAttribute("UsedInSlots", String.Empty);
            if (!String.IsNullOrEmpty(attr)) hash["UsedInSlotsString"] = attr;
            
            attr = nav.GetAttribute("AllowedInSlots", String.Empty);
            if (!String.IsNullOrEmpty(attr)) hash["AllowedInSlotsString"] = attr;
        }

        /// <summary>
        /// The four block versions are mandatory decimals and throw FormatException when absent.
        /// TimingProperties is optional, but fails with CreationException if present and not
        /// buildable.
        /// </summary>
        protected virtual void PrepareApplicationRelations(XPathNavigator nav, ref Hashtable hash)
        {
            hash.Add("ARBlockVersion", null);
            hash.Add("IOCRBlockVersion", null);
            hash.Add("AlarmCRBlockVersion", null);
            hash.Add("SubmoduleDataBlockVersion", null);
            hash.Add("TimingProperties", null);

            String attr = nav.GetAttribute("AR_BlockVersion", String.Empty);
            hash["ARBlockVersion"] = XmlConvert.ToUInt32(attr);
            attr = nav.GetAttribute("IOCR_BlockVersion", String.Empty);
            hash["IOCRBlockVersion"] = XmlConvert.ToUInt32(attr);
            attr = nav.GetAttribute("AlarmCR_BlockVersion", String.Empty);
            hash["AlarmCRBlockVersion"] = XmlConvert.ToUInt32(attr);
            attr = nav.GetAttribute("SubmoduleDataBlockVersion", String.Empty);
            hash["SubmoduleDataBlockVersion"] = XmlConvert.ToUInt32(attr);

            Object obj = null;
            XPathNodeIterator nextlevel = nav.SelectChildren("TimingProperties", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            if (nextlevel.MoveNext())
            {
                obj = CreateGsdObject("TimingProperties", nextlevel.Current);
                if (obj == null)
                    throw new CreationException("Object 'TimingProperties' couldn't be created!");
            }
            hash["TimingProperties"] = obj;
        }

        protected virtual void PrepareTimingProperties(XPathNavigator nav, ref Hashtable hash)
        {
            hash.Add("SendClock", null);
            hash.Add("ReductionRatio", null);

            String attr = nav.GetAttribute("SendClock", String.Empty);
            // When SendClock is absent, the first default value is used as the attribute text, and
            // the whole default array is passed to the list parser as well.
            if (attr.Length == 0) attr = Attributes.DefaultSendClock.GetValue(0).ToString();
            hash["SendClock"] = Common.ValueListHelper.SeparateUnsignedValueList(attr, Attributes.DefaultSendClock);
            attr = nav.GetAttribute("ReductionRatio", String.Empty);
            // ReductionRatio uses the same defaulting as SendClock, with its own default array.
            if (attr.Length == 0) attr = Attributes.DefaultReductionRatio.GetValue(0).ToString();
            hash["ReductionRatio"] = Common.ValueListHelper.SeparateUnsignedValueList(attr, Attributes.DefaultReductionRatio);
        }

        //virtual submodule
        protected virtual void CreateVirtualSubmodules()
        {
            // A document without virtual submodules is accepted; modules and access points that
            // reference one then fail at their own lookups.
            XPathNavigator nav = this.Gsd.CreateNavigator();
            XPathNodeIterator nodes = nav.Select((XPathExpression)Expressions["VirtualSubmoduleItem"]);
            if (nodes.Count == 0) return;

            while(nodes.MoveNext())
            {
                String instanceClass = "VirtualSubmodule";
                
                ModuleObject vsub = (ModuleObject)this.CreateGsdObject(instanceClass, nodes.Current);
                if (vsub == null)
                    throw new CreationException("Object 'VirtualSubmodule' couldn't be created!");
                
                // The key is the whitespace-collapsed ID, matching the way PrepareModule and
                // AddSubmodules2DAP build their lookup keys.
                this.CStore.VirtualSubmodules.Add(Help.CollapseWhitespace(vsub.GsdID), vsub);
            }
        }

        //modules
        protected virtual void CreateModules()
        {
            // Every ModuleItem in the document becomes a common Module; each one's virtual
            // submodules must already be in CStore.
            XPathNavigator nav = this.Gsd.CreateNavigator();
            XPathNodeIterator nodes = nav.Select((XPathExpression)Expressions["ModuleItem"]);

            if (nodes != null)
            {
                while (nodes.MoveNext())
                {
                    String instanceClass = "Module";

                    ModuleObject module = (ModuleObject)this.CreateGsdObject(instanceClass, nodes.Current);
                    if (module == null)
                        throw new CreationException("Object 'Module' couldn't be created!");

                    // Keyed by the trimmed GsdID from PrepareModuleObject;
                    // PrepareDAPModulePlugData looks modules up under a whitespace-collapsed ID.
                    this.CStore.Modules.Add(module.GsdID, module);
                }
            }
        }

        //deviceaccess points
        protected virtual void CreateDeviceAccessPoints()
        {
            // Unlike virtual submodules, access points are required: none at all throws
            // CreationException before anything is built.
            XPathNavigator nav = this.Gsd.CreateNavigator();
            XPathNodeIterator nodes = nav.Select((XPathExpression)Expressions["DeviceAccessPointItem"]);
            if (nodes.Count == 0)
                throw new CreationException("Elements 'DeviceAccessPointItem' aren't available from the actual GSDML file!");
            while (nodes.MoveNext())
            {
                string type = "DeviceAccessPoint";

                ModuleObject ap = (ModuleObject)this.CreateGsdObject(type, nodes.Current);
                if (ap == null)
                    throw new CreationException("Object 'DeviceAccessPoint' couldn't be created!");

                // PrepareDevice later copies every entry registered here into the device's access
                // point list.
                this.CStore.DeviceAccessPoints.Add(ap.GsdID, ap);
            }
        }

        //device
        protected virtual void CreateDevice()
        {
            // Only the first ProfileBody is used; the device combines the access points already in
            // CStore with document-wide diagnostics.
            XPathNavigator nav = this.Gsd.CreateNavigator();
            XPathNodeIterator nodes = nav.Select((XPathExpression)Expressions["ProfileBody"]);
            if (nodes.Count == 0)
                throw new CreationException("Element 'ProfileBody' isn't available from the actual GSDML file!");
            if (nodes.MoveNext())
            {
                String instanceClass = "Device";

                Object obj = this.CreateGsdObject(instanceClass, nodes.Current);

                if (obj == null)
                    throw new CreationException("Object 'DeviceStructureElement' couldn't be created!");
                this.CStore.Device = obj;
            }
        }
        #endregion
        #endregion //methods
    }
}
