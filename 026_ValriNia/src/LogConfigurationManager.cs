/*
 * Builds NLog configurations as XML strings for three environments: test, development and
 * production. Each public getter starts from the same skeleton made by CreateLogConfigXmlDocument,
 * an nlog root with fixed attributes and empty targets and rules elements. It then appends target
 * elements and logger rule elements built by the private Create* helpers, and serializes the
 * document with GetXMlDocumentStr. A rule's writeTo value must equal the name attribute of a
 * target appended in the same getter, because NLog matches them by name. Every call builds a new
 * XmlDocument, so no state is shared between calls.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace ValriNia
{
    public static class LogConfigurationManager
    {
        #region 日志配置方法

        /// <summary>
        /// Test setup: DebugFile receives Debug and above, while ErrorFile and ErrorDebugFile
        /// receive Error and above. The returned string is meant for NLog's
        /// XmlLoggingConfiguration.CreateFromXmlString.
        /// </summary>
        public static string GetTestLogConfig()
        {
            var doc = CreateLogConfigXmlDocument();

            // SelectSingleNode("targets") finds the child because CreateElement gave it no
            // namespace; the xmlns set on the root is only an attribute and does not move the
            // children into the NLog namespace.
            XmlNode rootNode = doc.DocumentElement;
            XmlNode targetsNode = rootNode.SelectSingleNode("targets");

            // CreateLogConfigXmlDocument always adds targets and rules, so on documents it built
            // this check and the one on rules both pass.
            if (targetsNode != null)
            {
                XmlNode DebugTargetNode = CreateTestDebugTargetNode(doc);
                targetsNode.AppendChild(DebugTargetNode);
                XmlNode ErrorTargetNode = CreateTestErrorTargetNode(doc);
                targetsNode.AppendChild(ErrorTargetNode);
                // ErrorDebugFile writes to the same Debug-${shortdate}.log path as DebugFile, but
                // its layout adds exception details. An Error entry matches both the Debug rule
                // and the ErrorDebug rule, so it reaches that file through both targets.
                XmlNode ErrorDebugTargetNode = CreateTestErrorDebugTargetNode(doc);
                targetsNode.AppendChild(ErrorDebugTargetNode);
            }
            
            XmlNode rulesNode = rootNode.SelectSingleNode("rules");

            if (rulesNode != null)
            {
                // None of the rules sets final, so NLog applies every matching rule in document
                // order. An Error entry is therefore written by all three rules, and a Debug entry
                // only by the first.
                XmlNode DebugRuleNode = CreateTestDebugRuleNode(doc);
                rulesNode.AppendChild(DebugRuleNode);
                XmlNode ErrorRuleNode = CreateTestErrorRuleNode(doc);
                rulesNode.AppendChild(ErrorRuleNode);
                XmlNode ErrorDebugRuleNode = CreateTestErrorDebugRuleNode(doc);
                rulesNode.AppendChild(ErrorDebugRuleNode);
            }

            return GetXMlDocumentStr(doc);
        }

        /// <summary>
        /// Development setup: the same three file targets as the test setup, plus a Debugger target
        /// named VSOutputWindow. Each of the four targets gets one matching rule.
        /// </summary>
        public static string GetDevelopmentLogConfig()
        {
            var doc = CreateLogConfigXmlDocument();

            XmlNode rootNode = doc.DocumentElement;
            XmlNode targetsNode = rootNode.SelectSingleNode("targets");

            if (targetsNode != null)
            {
                XmlNode VSOutputWindowTargetNode = CreateDevelopmentVSOutputWindowTargetNode(doc);
                targetsNode.AppendChild(VSOutputWindowTargetNode);
                XmlNode DebugTargetNode = CreateDevelopmentDebugTargetNode(doc);
                targetsNode.AppendChild(DebugTargetNode);
                XmlNode ErrorTargetNode = CreateDevelopmentErrorTargetNode(doc);
                targetsNode.AppendChild(ErrorTargetNode);
                XmlNode ErrorDebugTargetNode = CreateDevelopmentErrorDebugTargetNode(doc);
                targetsNode.AppendChild(ErrorDebugTargetNode);
            }
            
            XmlNode rulesNode = rootNode.SelectSingleNode("rules");

            if (rulesNode != null)
            {
                // This rule uses minlevel Trace, so every level, Trace and Debug included, goes to
                // the debugger output. The file rules below still filter by their own minimum
                // levels.
                XmlNode VSOutputWindowRuleNode = CreateDevelopmentVSOutputWindowRuleNode(doc);
                rulesNode.AppendChild(VSOutputWindowRuleNode);
                XmlNode DebugRuleNode = CreateDevelopmentDebugRuleNode(doc);
                rulesNode.AppendChild(DebugRuleNode);
                XmlNode ErrorRuleNode = CreateDevelopmentErrorRuleNode(doc);
                rulesNode.AppendChild(ErrorRuleNode);
                XmlNode ErrorDebugRuleNode = CreateDevelopmentErrorDebugRuleNode(doc);
                rulesNode.AppendChild(ErrorDebugRuleNode);
            }

            return GetXMlDocumentStr(doc);
        }

        /// <summary>
        /// Production setup: one ErrorFile target and one rule that sends Error and Fatal entries
        /// to it. Its layout leaves out the exception renderers, so only the message text is
        /// logged.
        /// </summary>
        public static string GetProductionLogConfig()
        {
            var doc = CreateLogConfigXmlDocument();
            
            XmlNode rootNode = doc.DocumentElement;
            XmlNode targetsNode = rootNode.SelectSingleNode("targets");

            if (targetsNode != null)
            {
                XmlNode ErrorTargetNode = CreateProductionErrorTargetNode(doc);
                targetsNode.AppendChild(ErrorTargetNode);
            }

            XmlNode rulesNode = rootNode.SelectSingleNode("rules");

            if (rulesNode != null)
            {
                XmlNode ErrorRuleNode = CreateProductionErrorRuleNode(doc);
                rulesNode.AppendChild(ErrorRuleNode);
            }

            return GetXMlDocumentStr(doc);
        }

        #endregion
        
        #region 创建 XML 文档
        
        /// <summary>
        /// Serializes the document to an indented UTF-8 string. It writes through an XmlTextWriter
        /// into a MemoryStream and then reads the same stream back with a StreamReader.
        /// </summary>
        private static string GetXMlDocumentStr(XmlDocument doc)
        {
            MemoryStream memoryStream = new MemoryStream();
            var xt = new XmlTextWriter(memoryStream, Encoding.UTF8);
            xt.Formatting = Formatting.Indented;
            doc.Save(xt);

            // Encoding.UTF8 makes the writer emit a byte-order mark. The StreamReader detects that
            // mark and drops it, so the returned string starts at the XML declaration or root.
            var sr = new StreamReader(memoryStream, Encoding.UTF8);
            // Writing leaves the stream position at the end. Without resetting it to 0, ReadToEnd
            // would return an empty string.
            memoryStream.Position = 0;
            string configStr = sr.ReadToEnd();

            // Closing the reader also closes the underlying MemoryStream; the explicit Close that
            // follows has no further effect on a closed MemoryStream.
            sr.Close();
            memoryStream.Close();
            
            return configStr;
        }

        /// <summary>
        /// Creates the common skeleton: an nlog root element with namespace, reload, exception and
        /// internal-log attributes, and empty targets and rules children. The environment-specific
        /// getters fill those children afterwards.
        /// </summary>
        private static XmlDocument CreateLogConfigXmlDocument()
        {
            XmlDocument doc = new XmlDocument();

            XmlNode rootNode = doc.CreateElement("nlog");

            // The namespace declarations are added as plain attributes, so they appear in the
            // output text while the DOM elements keep an empty namespace.
            var xmlnsAttrNode = doc.CreateAttribute("xmlns");
            xmlnsAttrNode.Value = "http://www.nlog-project.org/schemas/NLog.xsd";
            rootNode.Attributes.Append(xmlnsAttrNode);

            var xmlnsXisAttrNode = doc.CreateAttribute("xmlns:xis");
            xmlnsXisAttrNode.Value = "http://www.w3.org/2001/XMLSchema-instance";
            rootNode.Attributes.Append(xmlnsXisAttrNode);

            var schemaLocationAttrNode = doc.CreateAttribute("xsi:schemaLocation");
            schemaLocationAttrNode.Value = "http://www.nlog-project.org/schemas/NLog.xsd NLog.xsd";
            rootNode.Attributes.Append(schemaLocationAttrNode);

            // autoReload false tells NLog not to watch the configuration for changes.
            // throwExceptions false tells NLog to swallow failures inside logging instead of
            // passing them to the caller.
            var autoReloadAttrNode = doc.CreateAttribute("autoReload");
            autoReloadAttrNode.Value = "false";
            rootNode.Attributes.Append(autoReloadAttrNode);

            var throwExceptionsAttrNode = doc.CreateAttribute("throwExceptions");
            throwExceptionsAttrNode.Value = "false";
            rootNode.Attributes.Append(throwExceptionsAttrNode);

            // With internalLogLevel Off, NLog's own diagnostic logger writes nothing, even though
            // internalLogFile is set below.
            var internalLogLevelAttrNode = doc.CreateAttribute("internalLogLevel");
            internalLogLevelAttrNode.Value = "Off";
            rootNode.Attributes.Append(internalLogLevelAttrNode);

            var internalLogFileAttrNode = doc.CreateAttribute("internalLogFile");
            var appDomain = AppDomain.CurrentDomain;
            // Path.Combine appends the relative path to the application base directory. For
            // example, a base of C:\App\ gives C:\App\Logs\nlog-internal.log.
            var internalLogFile = Path.Combine(appDomain.BaseDirectory, @"Logs\nlog-internal.log");
            internalLogFileAttrNode.Value = internalLogFile;
            rootNode.Attributes.Append(internalLogFileAttrNode);

            // Targets comes before rules under the root; the getters look both up by element name,
            // not by position.
            XmlNode targetsNode = doc.CreateElement("targets");
            rootNode.AppendChild(targetsNode);

            XmlNode rulesNode = doc.CreateElement("rules");
            rootNode.AppendChild(rulesNode);

            // The root is attached last, after its attributes and children are complete, and
            // becomes doc.DocumentElement, which the getters read.
            doc.AppendChild(rootNode);

            return doc;
        }

        /// <summary>
        /// File target named DebugFile for the test setup. It is used by the rule from
        /// CreateTestDebugRuleNode. Its layout has no exception renderer, so an exception passed
        /// with a log call does not appear in this target's output.
        /// </summary>
        private static XmlNode CreateTestDebugTargetNode(XmlDocument doc)
        {
            XmlNode rootNode = doc.CreateElement("target");

            var typeAttrNode = doc.CreateAttribute("xsi:type");
            typeAttrNode.Value = "File";
            rootNode.Attributes.Append(typeAttrNode);

            var nameAttrNode = doc.CreateAttribute("name");
            nameAttrNode.Value = "DebugFile";
            rootNode.Attributes.Append(nameAttrNode);

            var fileNameAttrNode = doc.CreateAttribute("fileName");
            // NLog expands ${basedir} to the application directory and ${shortdate} to the current
            // date, so a new log file is started each day under a Logs folder.
            fileNameAttrNode.Value = "${basedir}/Logs/Debug-${shortdate}.log";
            rootNode.Attributes.Append(fileNameAttrNode);

            var layoutAttrNode = doc.CreateAttribute("layout");
            // ${uppercase:${level}} renders the level in capitals. A Debug call from logger
            // App.Main with message Started becomes the timestamp followed by DEBUG App.Main
            // Started.
            layoutAttrNode.Value = "${longdate} ${uppercase:${level}} ${logger} ${message}";
            rootNode.Attributes.Append(layoutAttrNode);

            var keepFileOpenAttrNode = doc.CreateAttribute("keepFileOpen");
            // keepFileOpen true keeps the file handle open between writes instead of reopening the
            // file for every entry.
            keepFileOpenAttrNode.Value = "true";
            rootNode.Attributes.Append(keepFileOpenAttrNode);

            var encodingAttrNode = doc.CreateAttribute("encoding");
            encodingAttrNode.Value = "utf-8";
            rootNode.Attributes.Append(encodingAttrNode);

            return rootNode;
        }

        /// <summary>
        /// File target named ErrorDebugFile for the test setup. It writes to the Debug file path,
        /// so entries routed by CreateTestErrorDebugRuleNode land in the same file as DebugFile
        /// output.
        /// </summary>
        private static XmlNode CreateTestErrorDebugTargetNode(XmlDocument doc)
        {
            XmlNode rootNode = doc.CreateElement("target");

            var typeAttrNode = doc.CreateAttribute("xsi:type");
            typeAttrNode.Value = "File";
            rootNode.Attributes.Append(typeAttrNode);

            var nameAttrNode = doc.CreateAttribute("name");
            nameAttrNode.Value = "ErrorDebugFile";
            rootNode.Attributes.Append(nameAttrNode);

            var fileNameAttrNode = doc.CreateAttribute("fileName");
            fileNameAttrNode.Value = "${basedir}/Logs/Debug-${shortdate}.log";
            rootNode.Attributes.Append(fileNameAttrNode);

            var layoutAttrNode = doc.CreateAttribute("layout");
            // ${exception:format=message} appends the exception message, and
            // ${exception:format=ToString,StackTrace} appends the full exception text and stack
            // trace. Both render empty when the log call carries no exception.
            layoutAttrNode.Value = "${longdate} ${uppercase:${level}} ${logger} ${message} ${exception:format=message} ${exception:format=ToString,StackTrace}";
            rootNode.Attributes.Append(layoutAttrNode);

            var keepFileOpenAttrNode = doc.CreateAttribute("keepFileOpen");
            keepFileOpenAttrNode.Value = "true";
            rootNode.Attributes.Append(keepFileOpenAttrNode);

            var encodingAttrNode = doc.CreateAttribute("encoding");
            encodingAttrNode.Value = "utf-8";
            rootNode.Attributes.Append(encodingAttrNode);

            return rootNode;
        }

        /// <summary>
        /// File target named ErrorFile for the test setup. It writes to the separate
        /// Error-${shortdate}.log file with exception details, and it receives entries from
        /// CreateTestErrorRuleNode.
        /// </summary>
        private static XmlNode CreateTestErrorTargetNode(XmlDocument doc)
        {
            XmlNode rootNode = doc.CreateElement("target");

            var typeAttrNode = doc.CreateAttribute("xsi:type");
            typeAttrNode.Value = "File";
            rootNode.Attributes.Append(typeAttrNode);

            var nameAttrNode = doc.CreateAttribute("name");
            nameAttrNode.Value = "ErrorFile";
            rootNode.Attributes.Append(nameAttrNode);

            var fileNameAttrNode = doc.CreateAttribute("fileName");
            fileNameAttrNode.Value = "${basedir}/Logs/Error-${shortdate}.log";
            rootNode.Attributes.Append(fileNameAttrNode);

            var layoutAttrNode = doc.CreateAttribute("layout");
            layoutAttrNode.Value = "${longdate} ${uppercase:${level}} ${logger} ${message} ${exception:format=message} ${exception:format=ToString,StackTrace}";
            rootNode.Attributes.Append(layoutAttrNode);

            var keepFileOpenAttrNode = doc.CreateAttribute("keepFileOpen");
            keepFileOpenAttrNode.Value = "true";
            rootNode.Attributes.Append(keepFileOpenAttrNode);

            var encodingAttrNode = doc.CreateAttribute("encoding");
            encodingAttrNode.Value = "utf-8";
            rootNode.Attributes.Append(encodingAttrNode);

            return rootNode;
        }

        /// <summary>
        /// Development counterpart of CreateTestDebugTargetNode, with identical attributes. It
        /// builds a new element because a node belongs to the document that created it, and each
        /// getter uses its own document.
        /// </summary>
        private static XmlNode CreateDevelopmentDebugTargetNode(XmlDocument doc)
        {
            XmlNode rootNode = doc.CreateElement("target");

            var typeAttrNode = doc.CreateAttribute("xsi:type");
            typeAttrNode.Value = "File";
            rootNode.Attributes.Append(typeAttrNode);

            var nameAttrNode = doc.CreateAttribute("name");
            nameAttrNode.Value = "DebugFile";
            rootNode.Attributes.Append(nameAttrNode);

            var fileNameAttrNode = doc.CreateAttribute("fileName");
            fileNameAttrNode.Value = "${basedir}/Logs/Debug-${shortdate}.log";
            rootNode.Attributes.Append(fileNameAttrNode);

            var layoutAttrNode = doc.CreateAttribute("layout");
            layoutAttrNode.Value = "${longdate} ${uppercase:${level}} ${logger} ${message}";
            rootNode.Attributes.Append(layoutAttrNode);

            var keepFileOpenAttrNode = doc.CreateAttribute("keepFileOpen");
            keepFileOpenAttrNode.Value = "true";
            rootNode.Attributes.Append(keepFileOpenAttrNode);

            var encodingAttrNode = doc.CreateAttribute("encoding");
            encodingAttrNode.Value = "utf-8";
            rootNode.Attributes.Append(encodingAttrNode);

            return rootNode;
        }

        /// <summary>
        /// Development ErrorDebugFile target. It shares the Debug file path and adds exception
        /// details, matching the test variant.
        /// </summary>
        private static XmlNode CreateDevelopmentErrorDebugTargetNode(XmlDocument doc)
        {
            XmlNode rootNode = doc.CreateElement("target");

            var typeAttrNode = doc.CreateAttribute("xsi:type");
            typeAttrNode.Value = "File";
            rootNode.Attributes.Append(typeAttrNode);

            var nameAttrNode = doc.CreateAttribute("name");
            nameAttrNode.Value = "ErrorDebugFile";
            rootNode.Attributes.Append(nameAttrNode);

            var fileNameAttrNode = doc.CreateAttribute("fileName");
            fileNameAttrNode.Value = "${basedir}/Logs/Debug-${shortdate}.log";
            rootNode.Attributes.Append(fileNameAttrNode);

            var layoutAttrNode = doc.CreateAttribute("layout");
            layoutAttrNode.Value = "${longdate} ${uppercase:${level}} ${logger} ${message} ${exception:format=message} ${exception:format=ToString,StackTrace}";
            rootNode.Attributes.Append(layoutAttrNode);

            var keepFileOpenAttrNode = doc.CreateAttribute("keepFileOpen");
            keepFileOpenAttrNode.Value = "true";
            rootNode.Attributes.Append(keepFileOpenAttrNode);

            var encodingAttrNode = doc.CreateAttribute("encoding");
            encodingAttrNode.Value = "utf-8";
            rootNode.Attributes.Append(encodingAttrNode);

            return rootNode;
        }

        /// <summary>
        /// Development ErrorFile target. It writes Error-level output with exception details to the
        /// Error file, matching the test variant.
        /// </summary>
        private static XmlNode CreateDevelopmentErrorTargetNode(XmlDocument doc)
        {
            XmlNode rootNode = doc.CreateElement("target");

            var typeAttrNode = doc.CreateAttribute("xsi:type");
            typeAttrNode.Value = "File";
            rootNode.Attributes.Append(typeAttrNode);

            var nameAttrNode = doc.CreateAttribute("name");
            nameAttrNode.Value = "ErrorFile";
            rootNode.Attributes.Append(nameAttrNode);

            var fileNameAttrNode = doc.CreateAttribute("fileName");
            fileNameAttrNode.Value = "${basedir}/Logs/Error-${shortdate}.log";
            rootNode.Attributes.Append(fileNameAttrNode);

            var layoutAttrNode = doc.CreateAttribute("layout");
            layoutAttrNode.Value = "${longdate} ${uppercase:${level}} ${logger} ${message} ${exception:format=message} ${exception:format=ToString,StackTrace}";
            rootNode.Attributes.Append(layoutAttrNode);

            var keepFileOpenAttrNode = doc.CreateAttribute("keepFileOpen");
            keepFileOpenAttrNode.Value = "true";
            rootNode.Attributes.Append(keepFileOpenAttrNode);

            var encodingAttrNode = doc.CreateAttribute("encoding");
            encodingAttrNode.Value = "utf-8";
            rootNode.Attributes.Append(encodingAttrNode);

            return rootNode;
        }

        /// <summary>
        /// Debugger target named VSOutputWindow. It writes to an attached debugger's output instead
        /// of a file, so it has no fileName, keepFileOpen or encoding attributes.
        /// </summary>
        private static XmlNode CreateDevelopmentVSOutputWindowTargetNode(XmlDocument doc)
        {
            XmlNode rootNode = doc.CreateElement("target");

            var typeAttrNode = doc.CreateAttribute("xsi:type");
            typeAttrNode.Value = "Debugger";
            rootNode.Attributes.Append(typeAttrNode);

            var nameAttrNode = doc.CreateAttribute("name");
            nameAttrNode.Value = "VSOutputWindow";
            rootNode.Attributes.Append(nameAttrNode);

            var layoutAttrNode = doc.CreateAttribute("layout");
            layoutAttrNode.Value = "${longdate} ${uppercase:${level}} ${logger} ${message} ${exception:format=message} ${exception:format=ToString,StackTrace}";
            rootNode.Attributes.Append(layoutAttrNode);

            return rootNode;
        }

        /// <summary>
        /// Production ErrorFile target. It uses the same file path as the other ErrorFile targets,
        /// but its layout is the short one without exception renderers.
        /// </summary>
        private static XmlNode CreateProductionErrorTargetNode(XmlDocument doc)
        {
            XmlNode rootNode = doc.CreateElement("target");

            var typeAttrNode = doc.CreateAttribute("xsi:type");
            typeAttrNode.Value = "File";
            rootNode.Attributes.Append(typeAttrNode);

            var nameAttrNode = doc.CreateAttribute("name");
            nameAttrNode.Value = "ErrorFile";
            rootNode.Attributes.Append(nameAttrNode);

            var fileNameAttrNode = doc.CreateAttribute("fileName");
            fileNameAttrNode.Value = "${basedir}/Logs/Error-${shortdate}.log";
            rootNode.Attributes.Append(fileNameAttrNode);

            var layoutAttrNode = doc.CreateAttribute("layout");
            layoutAttrNode.Value = "${longdate} ${uppercase:${level}} ${logger} ${message}";
            rootNode.Attributes.Append(layoutAttrNode);

            var keepFileOpenAttrNode = doc.CreateAttribute("keepFileOpen");
            keepFileOpenAttrNode.Value = "true";
            rootNode.Attributes.Append(keepFileOpenAttrNode);

            var encodingAttrNode = doc.CreateAttribute("encoding");
            encodingAttrNode.Value = "utf-8";
            rootNode.Attributes.Append(encodingAttrNode);

            return rootNode;
        }

        /// <summary>
        /// Rule for all loggers (name "*"). minlevel Debug admits Debug, Info, Warn, Error and
        /// Fatal and excludes Trace, and such entries are sent to the DebugFile target.
        /// </summary>
        private static XmlNode CreateTestDebugRuleNode(XmlDocument doc)
        {
            XmlNode rootNode = doc.CreateElement("logger");

            var nameAttrNode = doc.CreateAttribute("name");
            nameAttrNode.Value = "*";
            rootNode.Attributes.Append(nameAttrNode);

            var minlevelAttrNode = doc.CreateAttribute("minlevel");
            minlevelAttrNode.Value = "Debug";
            rootNode.Attributes.Append(minlevelAttrNode);

            var writeToAttrNode = doc.CreateAttribute("writeTo");
            writeToAttrNode.Value = "DebugFile";
            rootNode.Attributes.Append(writeToAttrNode);

            return rootNode;
        }

        /// <summary>
        /// Rule for all loggers: Error and Fatal entries go to ErrorDebugFile.
        /// </summary>
        private static XmlNode CreateTestErrorDebugRuleNode(XmlDocument doc)
        {
            XmlNode rootNode = doc.CreateElement("logger");

            var nameAttrNode = doc.CreateAttribute("name");
            nameAttrNode.Value = "*";
            rootNode.Attributes.Append(nameAttrNode);

            var minlevelAttrNode = doc.CreateAttribute("minlevel");
            minlevelAttrNode.Value = "Error";
            rootNode.Attributes.Append(minlevelAttrNode);

            var writeToAttrNode = doc.CreateAttribute("writeTo");
            writeToAttrNode.Value = "ErrorDebugFile";
            rootNode.Attributes.Append(writeToAttrNode);

            return rootNode;
        }

        /// <summary>
        /// Rule for all loggers: Error and Fatal entries go to ErrorFile.
        /// </summary>
        private static XmlNode CreateTestErrorRuleNode(XmlDocument doc)
        {
            XmlNode rootNode = doc.CreateElement("logger");

            var nameAttrNode = doc.CreateAttribute("name");
            nameAttrNode.Value = "*";
            rootNode.Attributes.Append(nameAttrNode);

            var minlevelAttrNode = doc.CreateAttribute("minlevel");
            minlevelAttrNode.Value = "Error";
            rootNode.Attributes.Append(minlevelAttrNode);

            var writeToAttrNode = doc.CreateAttribute("writeTo");
            writeToAttrNode.Value = "ErrorFile";
            rootNode.Attributes.Append(writeToAttrNode);

            return rootNode;
        }

        /// <summary>
        /// Development rule that sends Debug and above to DebugFile, the same as the test rule.
        /// </summary>
        private static XmlNode CreateDevelopmentDebugRuleNode(XmlDocument doc)
        {
            XmlNode rootNode = doc.CreateElement("logger");

            var nameAttrNode = doc.CreateAttribute("name");
            nameAttrNode.Value = "*";
            rootNode.Attributes.Append(nameAttrNode);

            var minlevelAttrNode = doc.CreateAttribute("minlevel");
            minlevelAttrNode.Value = "Debug";
            rootNode.Attributes.Append(minlevelAttrNode);

            var writeToAttrNode = doc.CreateAttribute("writeTo");
            writeToAttrNode.Value = "DebugFile";
            rootNode.Attributes.Append(writeToAttrNode);

            return rootNode;
        }

        /// <summary>
        /// Development rule that sends Error and above to ErrorDebugFile.
        /// </summary>
        private static XmlNode CreateDevelopmentErrorDebugRuleNode(XmlDocument doc)
        {
            XmlNode rootNode = doc.CreateElement("logger");

            var nameAttrNode = doc.CreateAttribute("name");
            nameAttrNode.Value = "*";
            rootNode.Attributes.Append(nameAttrNode);

            var minlevelAttrNode = doc.CreateAttribute("minlevel");
            minlevelAttrNode.Value = "Error";
            rootNode.Attributes.Append(minlevelAttrNode);

            var writeToAttrNode = doc.CreateAttribute("writeTo");
            writeToAttrNode.Value = "ErrorDebugFile";
            rootNode.Attributes.Append(writeToAttrNode);

            return rootNode;
        }

        /// <summary>
        /// Development rule that sends Error and above to ErrorFile.
        /// </summary>
        private static XmlNode CreateDevelopmentErrorRuleNode(XmlDocument doc)
        {
            XmlNode rootNode = doc.CreateElement("logger");

            var nameAttrNode = doc.CreateAttribute("name");
            nameAttrNode.Value = "*";
            rootNode.Attributes.Append(nameAttrNode);

            var minlevelAttrNode = doc.CreateAttribute("minlevel");
            minlevelAttrNode.Value = "Error";
            rootNode.Attributes.Append(minlevelAttrNode);

            var writeToAttrNode = doc.CreateAttribute("writeTo");
            writeToAttrNode.Value = "ErrorFile";
            rootNode.Attributes.Append(writeToAttrNode);

            return rootNode;
        }

        /// <summary>
        /// Rule that sends every level from Trace upward to the VSOutputWindow debugger target.
        /// </summary>
        private static XmlNode CreateDevelopmentVSOutputWindowRuleNode(XmlDocument doc)
        {
            XmlNode rootNode = doc.CreateElement("logger");

            var nameAttrNode = doc.CreateAttribute("name");
            nameAttrNode.Value = "*";
            rootNode.Attributes.Append(nameAttrNode);

            var minlevelAttrNode = doc.CreateAttribute("minlevel");
            minlevelAttrNode.Value = "Trace";
            rootNode.Attributes.Append(minlevelAttrNode);

            var writeToAttrNode = doc.CreateAttribute("writeTo");
            writeToAttrNode.Value = "VSOutputWindow";
            rootNode.Attributes.Append(writeToAttrNode);

            return rootNode;
        }

        /// <summary>
        /// The only production rule: Error and Fatal go to ErrorFile, and lower levels match no
        /// rule and are not written.
        /// </summary>
        private static XmlNode CreateProductionErrorRuleNode(XmlDocument doc)
        {
            XmlNode rootNode = doc.CreateElement("logger");

            var nameAttrNode = doc.CreateAttribute("name");
            nameAttrNode.Value = "*";
            rootNode.Attributes.Append(nameAttrNode);

            var minlevelAttrNode = doc.CreateAttribute("minlevel");
            minlevelAttrNode.Value = "Error";
            rootNode.Attributes.Append(minlevelAttrNode);

            var writeToAttrNode = doc.CreateAttribute("writeTo");
            writeToAttrNode.Value = "ErrorFile";
            rootNode.Attributes.Append(writeToAttrNode);

            return rootNode;
        }
        
        #endregion
    }
}
