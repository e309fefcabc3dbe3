using System.IO;
using System.Xml;

namespace PnConfigLib.Gsd.Interpreter.Common
{
    /// <summary>
    /// Overridden of XmlTextReader class to switch of XmlResolver:
    /// accessing external resources (DTD, External URIs etc.) from XML documents.
    /// </summary>
    public class SecureXmlTextReader : XmlTextReader
    {
        public SecureXmlTextReader(Stream input) : base(input)
        {
            // Switch off XmlResolver:
            XmlResolver = null;
            // Switch off dtd processing
            DtdProcessing = DtdProcessing.Ignore;
        }

        public SecureXmlTextReader(string path)  : base(path)
        {
            // Switch off XmlResolver:
            XmlResolver = null;
            // Switch off dtd processing
            DtdProcessing = DtdProcessing.Ignore;
        }

        public SecureXmlTextReader(Stream input, XmlNameTable xmlNameTable) : base(input,xmlNameTable)
        {
            // Switch off XmlResolver:
            XmlResolver = null;
            // Switch off dtd processing
            DtdProcessing = DtdProcessing.Ignore;
        }

    } // class SecureXmlTextReader
}
