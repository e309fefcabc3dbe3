using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using GSDI;

namespace PnConfigLib.Gsd.Interpreter.Checker
{
    /// <summary>
    /// Collects the reports of one check, sorted by severity. A flag stays set once a report of
    /// that type has arrived, even when the report itself was dropped by the limit.
    /// </summary>
    internal class ReportStore
    {
        #region Variables
        /// <summary>
        /// Vector array of errors
        /// </summary>
        private List<GSDI.IReport> m_RepError;

        /// <summary>
        /// Vector array of minor errors
        /// </summary>
        private List<GSDI.IReport> m_RepMinorError;

        /// <summary>
        /// Vector array of warnings
        /// </summary>
        private List<GSDI.IReport> m_RepWarning;

        /// <summary>
        /// Vector array of informations
        /// </summary>
        private List<GSDI.IReport> m_RepInfo;

        /// <summary>
        /// Flag if one or more errors available
        /// </summary>
        private bool m_RepFlagError;

        /// <summary>
        /// Flag if one or more minor errors available
        /// </summary>
        private bool m_RepFlagMinorError;

        /// <summary>
        /// Flag if one or more warnings available
        /// </summary>
        private bool m_RepFlagWarning;

        /// <summary>
        /// Flag if one or more informations available
        /// </summary>
        private bool m_RepFlagInfo;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructs a ReportStore object.
        /// </summary>
        public ReportStore()
        {
            this.m_RepError = new List<GSDI.IReport>();
            this.m_RepMinorError = new List<GSDI.IReport>();
            this.m_RepWarning = new List<GSDI.IReport>();
            this.m_RepInfo = new List<GSDI.IReport>();
            this.m_RepFlagError = false;
            this.m_RepFlagMinorError = false;
            this.m_RepFlagWarning = false;
            this.m_RepFlagInfo = false;
        }
        #endregion

        #region ReportStore properties

        /// <summary>
        /// Returns if one or more IReport objects are available.
        /// </summary>
        public bool AllFlag
        {
            get 
            {
                return (this.m_RepFlagError || this.m_RepFlagMinorError || this.m_RepFlagWarning || this.m_RepFlagInfo);
            }
        }

        /// <summary>
        /// Returns if one or more error IReport objects are available.
        /// </summary>
        public bool ErrorFlag
        {
            get 
            {
                return this.m_RepFlagError;
            }
        }

        /// <summary>
        /// Returns if one or more minor error IReport objects are available.
        /// </summary>
        public bool MinorErrorFlag
        {
            get 
            {
                return this.m_RepFlagMinorError;
            }
        }

        /// <summary>
        /// Returns if one or more warning IReport objects are available.
        /// </summary>
        public bool WarningFlag
        {
            get 
            {
                return this.m_RepFlagWarning;
            }
        }

        /// <summary>
        /// Returns if one or more information IReport objects are available.
        /// </summary>
        public bool InfoFlag
        {
            get 
            {
                return this.m_RepFlagInfo;
            }
        }

        /// <summary>
        /// Returns all the IReport objects in an array.
        /// </summary>
        public virtual Array AllReports
        {
            get
            {
                List<GSDI.IReport> R = new List<GSDI.IReport>();
                R.AddRange(this.m_RepError);
                R.AddRange(this.m_RepMinorError);
                R.AddRange(this.m_RepWarning);
                R.AddRange(this.m_RepInfo);
                return R.ToArray();
            }
        }

        /// <summary>
        /// Returns all the IReport error objects in an array.
        /// </summary>
        public virtual Array ErrorReports
        {
            get
            {
                if (this.m_RepError != null)
                    return this.m_RepError.ToArray();
                else
                    return null;
            }
        }

        /// <summary>
        /// Returns all the IReport minor error objects in an array.
        /// </summary>
        public virtual Array MinorErrorReports
        {
            get 
            {
                if (this.m_RepMinorError != null)
                    return this.m_RepMinorError.ToArray();
                else
                    return null;
            }
        }

        /// <summary>
        /// Returns all the IReport warning objects in an array.
        /// </summary>
        public virtual Array WarningReports
        {
            get 
            {
                if (this.m_RepWarning != null)
                    return this.m_RepWarning.ToArray();
                else
                    return null;
            }
        }

        /// <summary>
        /// Returns all the IReport informaztion objects in an array.
        /// </summary>
        public virtual Array InfoReports
        {
            get 
            {
                if (this.m_RepInfo != null)
                    return this.m_RepInfo.ToArray();
                else
                    return null;
            }
        }

        #endregion

        #region ReportStore methods
        /// <summary>
        /// The following function is used as a factory method to create
        /// Report objects. This has a few reasons:
        /// - Make sure that type-safe Report objects are created.
        /// - Make sure that a Report object is fully initialized.
        /// - Objects are created immediatly in the heap segment.
        /// </summary>
        private static Report CreateReport(ReportTypes type, int linenr, int linepos, string msg, string xpath
                                    , ReportCategories category, string checknr)
        {
            Hashtable hash = new Hashtable();
            hash["Type"]            = type;
            hash["LineNumber"]      = linenr;
            hash["LinePosition"]    = linepos;
            hash["Message"]         = msg;
            hash["Category"]        = category.ToString();
            hash["CheckNumber"]     = checknr;
            hash["SourceXPath"]     = xpath;

            Report rep              = new Report(hash);
            return rep;
        }

        /// <summary>
        /// Creates and announce a report.
        /// </summary>
        /// <param name="type">ReportTypes to set.</param>
        /// <param name="linenr">Actual sourcecode linenumber to set.</param>
        /// <param name="linepos">Actual sourcecode lineposition to set.</param>
        /// <param name="msg">Observation Message to set.</param>
        /// <param name="xpath">String with the XPath to the error source in the GSDML document.</param>
        /// <param name="category">ReportCategories to set.</param>
        /// <param name="checknr">Check number.</param>
        /// <returns>Retruns true if the report has been created and announced otherwise false.</returns>
        public virtual bool CreateAndAnnounceReport(ReportTypes type, int linenr, int linepos, string msg, string xpath
                                     , ReportCategories category, string checknr)
        {
            Report rep = CreateReport(type, linenr, linepos, msg, xpath, category, checknr);
            return AnnounceReport(rep);
        }

        /// <summary>
        /// Announces a report to the ReportStore object.
        /// </summary>
        /// <param name="rep">IReport to announce to the ReportStore object.</param>
        /// <returns>Returns true if announce was successful otherwise false.</returns>
        public virtual bool AnnounceReport(IReport rep)
        {
            bool res = true;

            switch (rep.Type)
            {
                case GSDI.ReportTypes.GsdrtError:
                    {
                        this.m_RepFlagError = true;
                        this.m_RepError.Add(rep);
                    } 
                    break;

                case GSDI.ReportTypes.GsdrtMinorError:
                    {
                        this.m_RepFlagMinorError = true;
                        // Do not announce more than "maxerrorcount" specific errors
                        if (!(this.m_RepMinorError.Count > ReportStore.s_MaxErrorCount))
                        {
                            this.m_RepMinorError.Add(rep);
                        }
                    }
                    break;

                case GSDI.ReportTypes.GsdrtWarning:
                    {
                        this.m_RepFlagWarning = true;
                        // Do not announce more than "maxerrorcount" specific errors
                        if (!(this.m_RepWarning.Count > ReportStore.s_MaxErrorCount))
                        {
                            this.m_RepWarning.Add(rep);
                        }
                    }
                    break;
                    
                case GSDI.ReportTypes.GsdrtInfo:
                    {
                        this.m_RepFlagInfo = true;
                        // Do not announce more than "maxerrorcount" specific errors
                        if (!(this.m_RepInfo.Count > ReportStore.s_MaxErrorCount))
                        {
                           this.m_RepInfo.Add(rep);
                        }
                    }
                    break;
                    
                default:
                    {
                        throw new ArgumentException("Invalid report type asserted!");
                    }
            }

            //if count of error reports is too high, interpretation will be cancelled!
            if (this.m_RepError != null)
            {
                if (this.m_RepError.Count >= ReportStore.s_MaxErrorCount)
                {
                    return false;
                }
            }

            return res;
        }

        /// <summary>
        /// Serializes the ReportStore object in the argument XML textreader.
        /// </summary>
        /// <param name="lReportType">ReportTypes of which should the reports be serialized.</param>
        /// <param name="writer">An XML textreader.</param>
        /// <returns>True if IReport objects has been serialized.</returns>
        internal virtual bool Serialize(ReportTypes lReportType, ref XmlTextWriter writer)
        {
            writer.WriteStartElement("gsdreports"); // <gsdreports>
            SerializeMembers(lReportType, ref writer);
            writer.WriteEndElement(); // </gsdreports>

            return true;
        }

        /// <summary>
        /// Serializes the members of a ReportStore object in the argument XML textreader.
        /// </summary>
        /// <param name="lReportType">ReportTypes of which should the reports be serialized.</param>
        /// <param name="writer">An XML textreader.</param>
        /// <returns>True if Report objects has been serialized.</returns>
        internal virtual bool SerializeMembers(ReportTypes lReportType, ref XmlTextWriter writer)
        {
            switch (lReportType)
            {
                // For "all", only the counts are written and no report elements are written. Minor
                // errors get no count in this case.
                case GSDI.ReportTypes.GsdrtAll:
                    {
                        if (this.m_RepError != null)
                            writer.WriteAttributeString("errors", m_RepError.Count.ToString(CultureInfo.InvariantCulture));

                        if (this.m_RepWarning != null)
                            writer.WriteAttributeString("warnings", m_RepWarning.Count.ToString(CultureInfo.InvariantCulture));
                        
                        if (this.m_RepInfo != null)
                            writer.WriteAttributeString("informations", m_RepInfo.Count.ToString(CultureInfo.InvariantCulture));
                    }
                    break;

                case GSDI.ReportTypes.GsdrtError:
                    {
                        // The attribute is written before any child element, because XmlTextWriter
                        // does not accept attributes after content has been written.
                        writer.WriteAttributeString("errors", m_RepError.Count.ToString(CultureInfo.InvariantCulture));
                        if (this.m_RepError != null)
                        {
                            foreach (Report rep in this.m_RepError)
                            {
                                rep.Serialize(ref writer);
                            }
                        }
                    }
                    break;

                case GSDI.ReportTypes.GsdrtMinorError:
                    {
                        // The attribute name must be a valid XML name, so it contains no space.
                        writer.WriteAttributeString("minorerrors", m_RepMinorError.Count.ToString(CultureInfo.InvariantCulture));
                        if (this.m_RepMinorError != null)
                        {
                            foreach (Report rep in this.m_RepMinorError)
                            {
                                rep.Serialize(ref writer);
                            }
                        }
                    }
                    break;

                case GSDI.ReportTypes.GsdrtWarning:
                    {
                        writer.WriteAttributeString("warnings", m_RepWarning.Count.ToString(CultureInfo.InvariantCulture));
                        if (this.m_RepWarning != null)
                        {
                            foreach (Report rep in this.m_RepWarning)
                            {
                                rep.Serialize(ref writer);
                            }
                        }
                    }
                    break;

                case GSDI.ReportTypes.GsdrtInfo:
                    {
                        writer.WriteAttributeString("informations", m_RepInfo.Count.ToString(CultureInfo.InvariantCulture));
                        if (this.m_RepInfo != null)
                        {
                            foreach (Report rep in this.m_RepInfo)
                            {
                                rep.Serialize(ref writer);
                            }
                        }
                    }
                    break;
            }

            return true;
        }

        #endregion

        #region ReportStore private variables

        /// <summary>
        /// Read once, when the type is first used. Later changes to the setting do not affect
        /// stores in this process.
        /// </summary>
        private static uint s_MaxErrorCount = Settings.MaxErrorCount;

        #endregion
    }
}
