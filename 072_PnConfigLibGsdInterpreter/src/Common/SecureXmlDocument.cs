using System.Xml;

namespace PnConfigLib.Gsd.Interpreter.Common
{
    /// <summary>
    /// This class is responsible for creating GsdXStream XmlDocument in secure manner.
    /// </summary>
    public class SecureXmlDocument
    {
        // Member variables                

        /// <summary>
        /// Loaded XmlDocument
        /// </summary>
        private XmlDocument m_Doc;

        // Properties

        /// <summary>
        /// Getter of loaded XmlDocument
        /// </summary>
        public XmlDocument Doc
        {
            get { return m_Doc; }
        }

        // C'tors

        /// <summary>
        /// C'tor
        /// </summary>
        public SecureXmlDocument()
        {
            // The document is created once here, and both Load overloads fill this same instance,
            // so a second Load replaces the content of the document that Doc already returned.
            m_Doc = new XmlDocument();
        }

        // OpenMethods

        /// <summary>
        /// This method is responsible for Loading the gsml into an XML doc.
        /// In this method the expanded entities are not resolved.
        /// </summary>
        /// <param name="fileName">The complete gsd path name.</param>
        public void Load(string fileName)
        {
            // The using block disposes the reader even when Load throws, which releases the file
            // handle that was opened from the path.
            using(XmlReader inReader = new SecureXmlTextReader(fileName))
            {
                m_Doc.Load(inReader);
            }
        }

        /// <summary>
        /// This method is responsible for Loading the gsml into an XML doc.
        /// In this method the expanded entities are not resolved.
        /// </summary>
        /// <param name="inStream">The stream from gsd file.</param>
        public void Load(System.IO.Stream inStream)
        {
            // The reader shares the document's name table, so names read from the stream are
            // atomized into the same table that the document uses.
            using(XmlReader inReader = new SecureXmlTextReader(inStream, m_Doc.NameTable))
            {
                m_Doc.Load(inReader);
            }
        }
    } // class SecureXmlDocument
}
