/*
 * Checks a GSDML file by choosing a version-specific checker object and collecting its findings in
 * a ReportStore that callers then query. CheckGsd opens the file, confirms the schema directory,
 * reads the GSDML version from the file name and hands the stream to InternalCheck. InternalCheck
 * looks up a checker through GetInternalChecker, runs it against a fresh ReportStore, and then
 * saves that store, the name and the full path in the instance. HasReports and GetReports only
 * read the store left by the latest InternalCheck call, so they return false or null before any
 * check has run.
 */
using System;
using System.IO;
using System.Globalization;
using System.Resources;
using System.Reflection;
using System.Reflection.Emit;
using System.Collections.Specialized;
using System.Xml.Schema;
using System.Diagnostics.SymbolStore;


using GSDI;

namespace PnConfigLib.Gsd.Interpreter.Checker
{   
    /// <summary>
    /// Each instance keeps the state of its most recent check, so a new CheckGsd call replaces the
    /// earlier reports once it reaches InternalCheck.
    /// </summary>
    public class Checker : IChecker, ICheckerInfo
    {

        #region IChecker variables

        private string m_CheckerVersion;
        /// <summary>
        /// Read through SupportedGsdmlVersion; it matches the highest threshold tested in
        /// GetInternalChecker.
        /// </summary>
        private string m_SupportedGsdmlVersion;
        private string m_GsdName;
        /// <summary>
        /// Holds the path, a backslash and the file name as joined in InternalCheck, not the raw
        /// path passed to CheckGsd.
        /// </summary>
        private string m_GsdPathName;
        /// <summary>
        /// Null until InternalCheck runs; each run swaps in a new store rather than adding to the
        /// old one.
        /// </summary>
        private ReportStore m_ReportStore;

        /// <summary>
        /// Set by CheckGsd only after Directory.Exists confirms it, and handed to the checker only
        /// when m_UseExternalSchemaPath is true.
        /// </summary>
        private string m_SchemaPath;
        /// <summary>
        /// The constructor overwrites this initial true with false, and CheckGsd sets it back to
        /// true, which makes InternalCheck call the Check overload that takes the schema path
        /// instead of the one with custom arguments.
        /// </summary>
        private bool m_UseExternalSchemaPath = true;
        #endregion // IChecker variables

        #region Constructor
        
        public Checker()
        {
            SetCheckerVersion   ("V2.3.3.0");
            SetSupportedGsdmlVersion("V2.4");

            this.m_GsdPathName = string.Empty;
            this.m_GsdName = string.Empty;
            this.m_SchemaPath = string.Empty;

            // With a null store, HasReports returns false and GetReports returns null until a
            // check has run.
            this.m_ReportStore = null;
            m_UseExternalSchemaPath = false;
        }
        
        #endregion // Constructor

        #region IChecker properties
        
        protected virtual string GsdPathName
        {
            get
            {
                return m_GsdPathName;
            }
            set
            {
                this.m_GsdPathName = value;
            }
        }

        internal virtual ReportStore Store
        {
            get
            {
                return this.m_ReportStore;
            }
            set
            {
                this.m_ReportStore = value;
            }
        }
        #endregion // IChecker properties

        #region internal methods

        protected void SetCheckerVersion(string version)
        {
            this.m_CheckerVersion = version;
        }
        
        protected void SetSupportedGsdmlVersion(string version)
        {
            this.m_SupportedGsdmlVersion = version;
        }
        
        protected virtual void SetActualGsdName(string name)
        {
            this.m_GsdName = name;
        }

        /// <summary>
        /// Walks the known GSDML versions from newest to oldest and returns a new checker for the
        /// first threshold that Help.IsHigherOrEqualVersion says the requested version reaches. The
        /// store is used only to record the inexact-version warnings of the two top branches.
        /// </summary>
        internal virtual ICheckerObject GetInternalChecker(string version, ReportStore store)
        {
            string xestate;

            ICheckerObject xo = null;

            // 2.4
            xestate = "V2.4";
            // Any version that reaches V2.4 gets the V2.4 checker. When the text is not exactly
            // "V2.4", a warning naming the checker's supported version and the requested one is
            // added, but the checker is still returned.
            if (Help.IsHigherOrEqualVersion(version, xestate))
            {
                xo = new CheckerV0204();

                //Check if wrong version of GSDML is used.
                if (version != xestate)
                {
                    string info = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00001001_1"), xo.SupportedGsdmlVersion, version);
                    store.CreateAndAnnounceReport(ReportTypes.GsdrtWarning, 0, 0, info, "", ReportCategories.General, "0x00001001_1");
                }
                return xo;

            }
            else
            {
                // V2.35
                xestate = "V2.35";
                // Only this branch and the V2.4 branch warn on an inexact match; the lower
                // branches return their checker without any report.
                if (Help.IsHigherOrEqualVersion(version, xestate))
                {
                    xo = new CheckerV02035();
                    
                    //Check if wrong version of GSDML is used.
                    if (version != xestate)
                    {
                        string info = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00001001_1"), xo.SupportedGsdmlVersion, version);
                        store.CreateAndAnnounceReport(ReportTypes.GsdrtWarning, 0, 0, info, "", ReportCategories.General, "0x00001001_1");
                    }
                    return xo;
                }
                else
                {
                    // V2.34
                    xestate = "V2.34";
                    if (Help.IsHigherOrEqualVersion(version, xestate))
                    {
                        xo = new CheckerV02034();
                        return xo;
                    }
                    else
                    {
                        // V2.33
                        xestate = "V2.33";
                        if (Help.IsHigherOrEqualVersion(version, xestate))
                        {
                            xo = new CheckerV02033();
                            return xo;
                        }
                        else
                        {
                            // V2.32
                            xestate = "V2.32";
                            if (Help.IsHigherOrEqualVersion(version, xestate))
                            {
                                xo = new CheckerV02032();
                                return xo;
                            }
                            else
                            {
                                // V2.31
                                xestate = "V2.31";
                                if (Help.IsHigherOrEqualVersion(version, xestate))
                                {
                                    xo = new CheckerV02031();
                                    return xo;
                                }
                                else
                                {
                                    // V2.30
                                    xestate = "V2.3";
                                    // The threshold tested here is "V2.3", not "V2.30" as the
                                    // branch comment reads, and the comparison uses this string.
                                    if (Help.IsHigherOrEqualVersion(version, xestate))
                                    {
                                        xo = new CheckerV0203();
                                        return xo;
                                    }
                                    else
                                    {
                                        // V2.25
                                        xestate = "V2.25";
                                        if (Help.IsHigherOrEqualVersion(version, xestate))
                                        {
                                            xo = new CheckerV02025();
                                            return xo;
                                        }
                                        else
                                        {
                                            // V2.2
                                            xestate = "V2.2";
                                            if (Help.IsHigherOrEqualVersion(version, xestate))
                                            {
                                                xo = new CheckerV0202();
                                                return xo;
                                            }
                                            else
                                            {
                                                // V2.1
                                                xestate = "V2.1";
                                                if (Help.IsHigherOrEqualVersion(version, xestate))
                                                {
                                                    xo = new CheckerV0201();
                                                    return xo;
                                                }
                                                else
                                                {
                                                    // V2.0
                                                    xestate = "V2.0";
                                                    if (Help.IsHigherOrEqualVersion(version, xestate))
                                                    {
                                                        xo = new CheckerV0200();
                                                        return xo;
                                                    }
                                                    else
                                                    {
                                                        // V1.0
                                                        xestate = "V1.0";
                                                        // Below V1.0 no checker exists, and the null return
                                                        // makes InternalCheck fail the check.
                                                        if (Help.IsHigherOrEqualVersion(version, xestate))
                                                        {
                                                            xo = new CheckerV0100();
                                                            return xo;
                                                        }
                                                        else
                                                            return null;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion // internal methods

        #region IChecker methods
        
        /// <summary>
        /// Returns false instead of throwing when the file or the schema directory is missing,
        /// because FileNotFoundException is an IOException and is caught below. In that case
        /// InternalCheck never runs and Store keeps whatever the previous check left.
        /// </summary>
        public Boolean CheckGsd(string bstrPathName, string schemaPath)
        {
            Boolean res = true;
            string name = bstrPathName;
            string strName = string.Empty;
            string strPath = string.Empty;
            string strGsdmlV = string.Empty;

            FileStream datei = null;
            // Set before anything can fail, so every check started through this method uses the
            // schema directory overload.
            m_UseExternalSchemaPath = true;
            
            try
            {
                if(File.Exists(name))
                {
                    FileInfo di_gsdfile = new FileInfo(name);
                    strName = di_gsdfile.Name;
                    strPath = di_gsdfile.DirectoryName;
                    // The stream stays open through InternalCheck and is closed in the finally
                    // block whatever the outcome.
                    datei = new FileStream(name, FileMode.Open, FileAccess.Read);
                }
                else
                    throw new FileNotFoundException("Can't find Gsd file with the given path: '" + name + "'!");
               
                if (Directory.Exists(schemaPath))
                {
                    this.m_SchemaPath = schemaPath;
                }
                else
                    throw new FileNotFoundException("Can't find  path: '" + schemaPath + "'!");

                // The GSDML version comes from the file name, not the document: it is the text
                // after the first minus sign, uppercased, up to the next minus sign. For
                // "GSDML-V2.35-X-Y.xml" the work string is "V2.35-X-Y.XML" and the next minus sign
                // sits at index 5, giving "V2.35". With one minus sign, as in "GSDML-V2.4.xml",
                // the work string is "V2.4.XML", the text ends at ".XML" (index 4) and gives
                // "V2.4".
                char[] minusSigns = strName.ToCharArray();
                int count = 0;

                for (int i = 0; i < minusSigns.Length; i++)
                    if (minusSigns[i] == '-')
                        count++;

                // A name with no minus sign leaves the version empty; it reaches InternalCheck
                // unchanged and is judged there by the version pattern.
                if (count > 0)
                {
                    string strWork = strName.Substring(strName.IndexOf("-", StringComparison.InvariantCulture) + 1).ToUpperInvariant();
                    int length = strWork.IndexOf("-", StringComparison.InvariantCulture);
                    
                    if (length == -1)
                        length = strWork.IndexOf(".XML", StringComparison.InvariantCulture);
                    
                    strGsdmlV = strWork.Substring(0, length);  
                }

                // Passing null custom arguments is harmless here, because the flag set above
                // selects the Check overload that does not take them.
                res = InternalCheck(datei, strName, strPath, strGsdmlV, null);
            }
            catch (CheckerException)
            {
                res = false;
            }
            catch (IOException)
            {
                res = false;
            }
            finally
            {
                if (datei != null)
                    datei.Close();
            }

            return res;
        }

        /// <summary>
        /// The result is true only if a checker was found, its Check returned true and no
        /// error-level report ended up in the store; warnings and infos alone do not make it false.
        /// </summary>
        private bool InternalCheck(Stream gsddocstream, string name, string path, string gsdmlversion, NameValueCollection customArguments)
        {
            bool res = true;

            Stream s = gsddocstream;
            // This full path is used in the failure messages and saved as GsdPathName; it is
            // always joined with a backslash.
            string p = path + "\\" + name;
            string v = gsdmlversion;

            // A fresh store is created per call, so reports from earlier checks never mix with
            // this one.
            ReportStore e = new ReportStore();

            // Resources are initialised before any Help.GetMessageString call below, including the
            // ones made inside GetInternalChecker.
            Help.InitResources(GetType().Assembly);
            
            try
            {
                ICheckerObject o = null;

                // A version string that fails the pattern never reaches GetInternalChecker: the
                // error report is added and o stays null, which fails the check.
                if (Help.RegularExpressionGsdmlVersion.IsMatch(gsdmlversion))
                {
                    o = this.GetInternalChecker(v, e);
                }
                else
                {
                    string message = Help.GetMessageString("M_0x00001002_3");
                    e.CreateAndAnnounceReport(ReportTypes.GsdrtError, 0, 0, message, null, ReportCategories.General, "0x00001002_3");
                }

                if (o == null)
                    res = false;

                if (res)
                {
                    // The flag chooses between the schema directory given to CheckGsd and the
                    // custom arguments passed in here.
                    if (m_UseExternalSchemaPath)
                    {
                        res = o.Check(s, name, m_SchemaPath, e);
                    }
                    else
                    {
                        res = o.Check(s, name, e, customArguments);
                    }
                }
            }
            catch (CheckerException)
            {
                // A CheckerException from the lookup or the check becomes an error report naming
                // the full path, so the caller sees a report instead of an exception.
                string text1 = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00001002_2"), p);
                e.CreateAndAnnounceReport(ReportTypes.GsdrtError, 0, 0, text1, null, ReportCategories.General, "0x00001002_2");                
                res = false;
            }

            // The name, path and store are saved even when the check fails, so HasReports and
            // GetReports can explain why it failed.
            SetActualGsdName(name);
            this.GsdPathName = p;
            this.Store = e;

            if (!res)
            {
                string message = String.Format(CultureInfo.InvariantCulture, "Checker couldn't check Gsd file ('{0}') correctly!", p);
                // Every failed run gets this general error on top of any specific one. For
                // example, a bad version string yields both 0x00001002_3 and this report.
                this.Store.CreateAndAnnounceReport(ReportTypes.GsdrtError, 0, 0, message, null, ReportCategories.General, "0x00001002_1");
                
                return false;
            }

            // The checker can return true and still have announced errors, and those errors still
            // fail the check.
            if (e.ErrorFlag)
                return false;

            return res;
        }

        /// <summary>
        /// Reads the flags of the stored ReportStore; GsdrtAll is true if any of the four flags is
        /// set, and a type not listed falls through the switch and yields false. A flag is set on
        /// every announce, even after ReportStore stops adding minor errors, warnings or infos to
        /// its capped lists.
        /// </summary>
        public Boolean HasReports(ReportTypes lReportType)
        {
            if (this.Store == null)
                return false;
            else
            {
                Boolean lHasReport = false;
                switch (lReportType)
                        {
                    case ReportTypes.GsdrtAll:
                                lHasReport = this.Store.AllFlag;
                    break;
                    case ReportTypes.GsdrtError:
                                lHasReport = this.Store.ErrorFlag;
                    break;
                    case ReportTypes.GsdrtMinorError:
                                lHasReport = this.Store.MinorErrorFlag;
                    break;
                    case ReportTypes.GsdrtWarning:
                                lHasReport = this.Store.WarningFlag;
                                    break;
                    case ReportTypes.GsdrtInfo:
                                lHasReport = this.Store.InfoFlag;
                    break;
                        }
                return lHasReport;
            }
        }

        /// <summary>
        /// Returns a new array copied from the store's lists, so changing it does not affect the
        /// store; for GsdrtAll the order is errors, minor errors, warnings, then infos. Null comes
        /// back when no check has run or the type is not one of the five handled.
        /// </summary>
        public Array GetReports(ReportTypes lReportType)
        {
            if (this.Store == null)
                return null;
            else
            {
                Array objReport = null;
                switch (lReportType)
                {
                    case ReportTypes.GsdrtAll:
                        objReport = this.Store.AllReports;
                        break;
                    case ReportTypes.GsdrtError:
                        objReport = this.Store.ErrorReports;
                        break;
                    case ReportTypes.GsdrtMinorError:
                        objReport = this.Store.MinorErrorReports;
                        break;
                    case ReportTypes.GsdrtWarning:
                        objReport = this.Store.WarningReports;
                        break;
                    case ReportTypes.GsdrtInfo:
                        objReport = this.Store.InfoReports;
                        break;
                }
                return objReport;
        }
        }

        #endregion // IChecker methods

        #region ICheckerInfo properties

        /// <summary>
        /// Returns the "V2.4" set by the constructor, the same version whose checker
        /// GetInternalChecker picks for the newest files.
        /// </summary>
        public string SupportedGsdmlVersion
        {
            get
            {
                return this.m_SupportedGsdmlVersion;
            }
        }

        #endregion // ICheckerInfo properties
    }
}
