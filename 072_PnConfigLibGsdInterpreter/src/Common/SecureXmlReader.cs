using System;
using System.IO;
using System.Xml;

namespace PnConfigLib.Gsd.Interpreter.Common
{
    /// <summary>
    /// Overridden of static class to Create an instance of XmlReader class with XmlTextReader implementation.
    /// </summary>
    public static class SecureXmlReader
    {

        private const string s_CReaderSetting = "readerSettings";
        private const string s_CReaderSettingExceptionMessage = "Parameter \'readerSettings\' is null.";

        /// <summary>
        /// Creates an instance of the XmlReader class using the specified TextReader object with secure settings.
        /// </summary>
        /// <param name="textReader"></param>
        /// <returns></returns>
        public static XmlReader Create(TextReader textReader)
        {
            // Each call builds a new settings object, so a change that one caller makes to its
            // reader settings never reaches another reader.
            XmlReaderSettings readerSettings = SecureXmlReaderSettings.CreateXmlReaderSettings();

            return XmlReader.Create(textReader, readerSettings);
        }


        /// <summary>
        /// Creates an instance of the XmlReader class using the specified stream and configured with the specified XmlReaderSettings object.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="readerSettings"></param>
        /// <returns></returns>
        public static XmlReader Create(Stream stream, XmlReaderSettings readerSettings)
        {
            if (readerSettings == null)
            {
                // The name and message are fixed strings here, so the exception always names
                // 'readerSettings' whatever the caller passed.
                throw new ArgumentNullException(s_CReaderSetting, s_CReaderSettingExceptionMessage);
            }

            // The settings object from the caller is passed through unchanged, so this overload
            // applies none of the DTD handling that the other two overloads set up.
            return XmlReader.Create(stream, readerSettings);
        }


        /// <summary>
        /// Creates an instance of the XmlReader class using the specified stream and secure settings
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static XmlReader Create(Stream stream)
        {
            XmlReaderSettings readerSettings = SecureXmlReaderSettings.CreateXmlReaderSettings();

            return XmlReader.Create(stream, readerSettings);
        }
    }
}
