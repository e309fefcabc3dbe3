using System.Xml;
using System.Collections;
using GSDI;

namespace PnConfigLib.Gsd.Interpreter.Checker
{
    /// <summary>
    /// One finding from a check: its severity, category, position in the source file, check number,
    /// message and XPath.
    /// </summary>
    public class Report: IReport
    {
        #region Variables
        private int m_LineNumber;
        private int m_LinePosition;
        private string m_Message;
        private string m_SourceXPath;
        private string m_Category;
        private string m_CheckNumber;
        private ReportTypes m_Type;
        #endregion

        #region Constructors
        /// <summary>
        /// Fields get their defaults first, so keys that are missing or have the wrong type keep
        /// them instead of staying unset.
        /// </summary>
        public Report(Hashtable hash)
        {
            InitReport();
            Fill(hash);
        }
        #endregion

        #region protected methods
        /// <summary>
        /// Initializes a Report object.
        /// </summary>
        protected bool InitReport()
        {
            // init variables first time.
            m_LineNumber = 0;
            m_LinePosition = 0;
            m_Message = string.Empty;
            m_SourceXPath = string.Empty;
            m_Category = string.Empty;
            m_CheckNumber = string.Empty;
            // GsdrtAll stands in for "no type given". AnnounceReport does not accept it and
            // throws.
            m_Type = ReportTypes.GsdrtAll;

            return true;
        }
        #endregion

        #region internal methods
        /// <summary>
        /// Fills a Report object with the values of the hashtable.
        /// </summary>
        /// <param name="hash">Hashtable with values.</param>
        /// <returns>True if the Report object has been filled successfully, otherwise false.</returns>
        internal bool Fill(Hashtable hash)
        {
            bool res = true;
            string key = string.Empty;

            try 
            {
                if (hash == null)
                    throw new FillException("The input hashtable parameter couldn't be 'null'!");

                key = "LineNumber";
                if (hash.ContainsKey(key) && hash[key] is int)
                    this.m_LineNumber = (int)hash[key];

                key = "LinePosition";
                if (hash.ContainsKey(key) && hash[key] is int)
                    this.m_LinePosition = (int)hash[key];

                key = "CheckNumber";
                if (hash.ContainsKey(key) && hash[key] is string)
                    this.m_CheckNumber = hash[key] as string;

                key = "Message";
                if (hash.ContainsKey(key) && hash[key] is string)
                    this.m_Message = hash[key] as string;

                key = "SourceXPath";
                if (hash.ContainsKey(key) && hash[key] is string)
                    this.m_SourceXPath = hash[key] as string;

                key = "Category";
                if (hash.ContainsKey(key) && hash[key] is string)
                    this.m_Category = hash[key] as string;

                key = "Type";
                if (hash.ContainsKey(key) && hash[key] is ReportTypes)
                    this.m_Type = (ReportTypes)hash[key];
            }
            catch (FillException)
            {
                res = false;
            }

            return res;
        }

        /// <summary>
        /// Serializes this Report object into an XML textreader.
        /// </summary>
        /// <param name="writer">The XML textreader in which the object will be serialized.</param>
        /// <returns>True if the object has been serialized successfully, otherwise false.</returns>
        internal virtual bool Serialize(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("gsdreport"); // <gsdreport>
            SerializeMembers(ref writer);
            writer.WriteEndElement(); // </gsdreport>

            return true;
        }

        /// <summary>
        /// Serializes the members of this Report object into an XML textreader.
        /// </summary>
        /// <param name="writer">The XML textreader in which the object will be serialized.</param>
        /// <returns>True if the object has been serialized successfully, otherwise false.</returns>
        internal virtual bool SerializeMembers(ref XmlTextWriter writer)
        {
            Export.WriteEnumProperty(ref writer, "Type", this.m_Type.ToString(), "ReportTypes");
            Export.WriteStringProperty(ref writer, "Category", this.m_Category);
            Export.WriteInt32Property(ref writer, "LineNumber", this.m_LineNumber);
            Export.WriteInt32Property(ref writer, "LinePosition", this.m_LinePosition);
            Export.WriteStringProperty(ref writer, "CheckNumber", this.m_CheckNumber);
            Export.WriteStringProperty(ref writer, "Message", this.m_Message);
            Export.WriteStringProperty(ref writer, "SourceXPath", this.m_SourceXPath);

            return true;
        }
        #endregion

        #region IReport properties

        public int LineNumber
        {
            get
            {
                return this.m_LineNumber;
            }
        }

        public string Message
        {
            get
            {
                return this.m_Message;
            }
        }

        public string SourceXPath
        {
            get
            {
                return this.m_SourceXPath;
            }
        }

        public string CheckNumber
        {
            get
            {
                return this.m_CheckNumber;
            }
        }

        public ReportTypes Type
        {
            get
            {
                return this.m_Type;
            }
        }

        #endregion
    }
}
