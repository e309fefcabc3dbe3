using System.Xml;

namespace PnConfigLib.Gsd.Interpreter.Common
{
    /// <summary>
    /// Overridden of XmlReaderSettings class to ignore DTDs
    /// </summary>
    public static class SecureXmlReaderSettings
    {
        /// <summary>
        /// Creates an instance of XmlReaderSettings class configured to ignore DTDs
        /// </summary>
        /// <returns></returns>
        public static XmlReaderSettings CreateXmlReaderSettings()
        {
            // With DtdProcessing set to Ignore, a DOCTYPE is skipped instead of rejected, so a
            // document that carries one still loads but its entities are not expanded.
            var readerSettings = new XmlReaderSettings
                                  {
                                        DtdProcessing = DtdProcessing.Ignore
                                  };
            return readerSettings;
        }
    }
}
