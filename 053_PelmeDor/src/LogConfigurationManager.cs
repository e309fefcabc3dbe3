/*
 * Builds NLog configuration XML as text for three setups (test, development and production)
 * without reading any XML file from disk. Each public getter creates its own XmlDocument through
 * CreateLogConfigXmlDocument. That document holds an nlog root with empty targets and rules
 * elements. The matching config class asks its target and rule builders for nodes created in that
 * same document, appends them and serialises the result through GetXMlDocumentStr. Target names
 * and the writeTo values of rules are plain strings that must match each other. No state is shared
 * between calls, so the getters can be called in any order and each returns a fresh string.
 */
using System.IO;
using System.Xml;

namespace PelmeDor
{
    /// <summary>
    /// NLogの設定クラス
    /// NLogはxmlでの設定が主となっているが、実行時にプログラムでの設定が可能
    /// </summary>
    public static class LogConfigurationManager
    {
        #region テスト向けコンフィグ
        /// <summary>
        /// Returns the test setup: Debug and above go to the daily debug file, and Error and above
        /// also go to a separate daily error file.
        /// </summary>
        public static string GetTestLogConfig()
        {
            var testConfig = new TestConfig();
            return testConfig.GetConfig();
        }

        private class TestConfig : IConfig
        {
            public string GetConfig()
            {
                // The document must come from CreateLogConfigXmlDocument, because the builders
                // below create their nodes with it. XmlNode.AppendChild throws when a node was
                // created by a different XmlDocument.
                var doc = CreateLogConfigXmlDocument();

                var root = doc.DocumentElement;
                // SelectSingleNode with an unprefixed name matches only elements in no namespace.
                // It finds targets because that element is created without a namespace URI, the
                // xmlns value being added as an ordinary attribute. If targets or rules were
                // created in the NLog namespace, these lookups would return null and nothing would
                // be appended.
                var targets = root.SelectSingleNode("targets");
                if (targets != null)
                {
                    XmlNode node;
                    ITarget target = new TestDebugTarget();
                    node = target.GetNode(doc);
                    targets.AppendChild(node);

                    // The variable is reused for the second target. Each GetNode call returns a
                    // new element, so the node already appended is unaffected.
                    target = new TestErrorTarget();
                    node = target.GetNode(doc);
                    targets.AppendChild(node);
                }

                var rules = root.SelectSingleNode("rules");
                if (rules != null)
                {
                    XmlNode node;
                    // Both rules match every logger name and have no final attribute, so a message
                    // that meets both levels is written by both. For example, an Error lands in
                    // DebugFile and in ErrorFile, while a Trace message matches neither and is
                    // dropped.
                    IRule rule = new TestDebugRule();
                    node = rule.GetNode(doc);
                    rules.AppendChild(node);

                    rule = new TestErrorRule();
                    node = rule.GetNode(doc);
                    rules.AppendChild(node);
                }

                // The finished document goes through the shared helper and comes back as indented
                // text.
                return GetXMlDocumentStr(doc);
            }
        }

        /// <summary>
        /// Builds a File target named DebugFile, the name that TestDebugRule uses in writeTo.
        /// Renaming one without the other leaves the rule pointing at a target that does not exist.
        /// </summary>
        private class TestDebugTarget : ITarget
        {
            public XmlNode GetNode(XmlDocument doc)
            {
                var name = doc.CreateElement("target");
                // The xsi prefix in this attribute name is bound by the xmlns:xsi declaration on
                // the root element. NLog reads xsi:type to choose the kind of target, here File.
                var type = doc.CreateAttribute("xsi:type");
                type.Value = "File";
                name.Attributes.Append(type);
                var fileName = doc.CreateAttribute("name");
                fileName.Value = "DebugFile";
                name.Attributes.Append(fileName);
                var file = doc.CreateAttribute("fileName");
                // ${basedir} and ${shortdate} are expanded by NLog. This gives one file per day
                // under Sytavik/Logs below the application base directory, for example
                // Debug-2024-01-31.log.
                file.Value = @"${basedir}/Sytavik/Logs/Debug-${shortdate}.log";
                name.Attributes.Append(file);
                var layout = doc.CreateAttribute("layout");
                // Each line starts with the timestamp, the level in upper case, the logger name
                // and the message, followed by the exception message and the exception's ToString
                // and stack trace text. For a call without an exception, the exception parts
                // render empty.
                layout.Value = @"${longdate} ${uppercase:${level}} ${logger} ${message} ${exception:format=message} ${exception:format=ToString,StackTrace}";
                name.Attributes.Append(layout);
                var keepFileOpen = doc.CreateAttribute("keepFileOpen");
                // With keepFileOpen true, NLog holds the file handle open between writes instead
                // of reopening the file for each message.
                keepFileOpen.Value = @"true";
                name.Attributes.Append(keepFileOpen);
                var encoding = doc.CreateAttribute("encoding");
                // Log files are written as UTF-8, so non-ASCII message text is kept as it is.
                encoding.Value = @"utf-8";
                name.Attributes.Append(encoding);

                return name;
            }
        }

        /// <summary>
        /// Same as TestDebugTarget except for the name ErrorFile and the Error- file prefix, so
        /// errors go to a separate file in the same folder.
        /// </summary>
        private class TestErrorTarget : ITarget
        {
            public XmlNode GetNode(XmlDocument doc)
            {
                var name = doc.CreateElement("target");
                var type = doc.CreateAttribute("xsi:type");
                type.Value = "File";
                name.Attributes.Append(type);
                var fileName = doc.CreateAttribute("name");
                fileName.Value = "ErrorFile";
                name.Attributes.Append(fileName);
                var file = doc.CreateAttribute("fileName");
                file.Value = @"${basedir}/Sytavik/Logs/Error-${shortdate}.log";
                name.Attributes.Append(file);
                var layout = doc.CreateAttribute("layout");
                layout.Value = @"${longdate} ${uppercase:${level}} ${logger} ${message} ${exception:format=message} ${exception:format=ToString,StackTrace}";
                name.Attributes.Append(layout);
                var keepFileOpen = doc.CreateAttribute("keepFileOpen");
                keepFileOpen.Value = @"true";
                name.Attributes.Append(keepFileOpen);
                var encoding = doc.CreateAttribute("encoding");
                encoding.Value = @"utf-8";
                name.Attributes.Append(encoding);

                return name;
            }
        }

        /// <summary>
        /// Rule for every logger name with a minimum level of Debug, writing to DebugFile, so Trace
        /// messages are written nowhere in the test setup.
        /// </summary>
        private class TestDebugRule : IRule
        {
            public XmlNode GetNode(XmlDocument doc)
            {
                var name = doc.CreateElement("logger");
                var nameName = doc.CreateAttribute("name");
                nameName.Value = "*";
                name.Attributes.Append(nameName);
                var minlevel = doc.CreateAttribute("minlevel");
                minlevel.Value = "Debug";
                name.Attributes.Append(minlevel);
                var writeTo = doc.CreateAttribute("writeTo");
                writeTo.Value = "DebugFile";
                name.Attributes.Append(writeTo);

                return name;
            }
        }

        /// <summary>
        /// Error and Fatal messages are sent to ErrorFile in addition to DebugFile.
        /// </summary>
        private class TestErrorRule : IRule
        {
            public XmlNode GetNode(XmlDocument doc)
            {
                var name = doc.CreateElement("logger");
                var nameName = doc.CreateAttribute("name");
                nameName.Value = "*";
                name.Attributes.Append(nameName);
                var minlevel = doc.CreateAttribute("minlevel");
                minlevel.Value = "Error";
                name.Attributes.Append(minlevel);
                var writeTo = doc.CreateAttribute("writeTo");
                writeTo.Value = "ErrorFile";
                name.Attributes.Append(writeTo);

                return name;
            }
        }
        #endregion

        #region 開発向けコンフィグ
        /// <summary>
        /// Returns the development setup: every level from Trace up goes to the debug file and to
        /// the debugger output, and Error and above also go to the error file.
        /// </summary>
        public static string GetDevelopmentLogConfig()
        {
            var developmentConfig = new DevelopmentConfig();
            return developmentConfig.GetConfig();
        }

        private class DevelopmentConfig : IConfig
        {
            public string GetConfig()
            {
                var doc = CreateLogConfigXmlDocument();

                var root = doc.DocumentElement;
                var targets = root.SelectSingleNode("targets");
                if (targets != null)
                {
                    // Three targets are added, the two files and a Debugger target. Each rule
                    // below refers to one of them by name.
                    ITarget target = new DevelopmentDebugFileTarget();
                    var file = target.GetNode(doc);
                    targets.AppendChild(file);

                    target = new DevelopmentErrorFileTarget();
                    file = target.GetNode(doc);
                    targets.AppendChild(file);

                    target = new DevelopmentDebuggerTarget();
                    var debug = target.GetNode(doc);
                    targets.AppendChild(debug);
                }

                var rules = root.SelectSingleNode("rules");
                if (rules != null)
                {
                    IRule rule = new DevelopmentDebugFileRule();
                    var file = rule.GetNode(doc);
                    rules.AppendChild(file);

                    rule = new DevelopmentErrorFileRule();
                    file = rule.GetNode(doc);
                    rules.AppendChild(file);

                    rule = new DevelopmentDebuggerRule();
                    var debug = rule.GetNode(doc);
                    rules.AppendChild(debug);
                }

                return GetXMlDocumentStr(doc);
            }
        }

        private class DevelopmentDebugFileTarget : ITarget
        {
            public XmlNode GetNode(XmlDocument doc)
            {
                var name = doc.CreateElement("target");
                var type = doc.CreateAttribute("xsi:type");
                type.Value = "File";
                name.Attributes.Append(type);
                var fileName = doc.CreateAttribute("name");
                fileName.Value = "DebugFile";
                name.Attributes.Append(fileName);
                var file = doc.CreateAttribute("fileName");
                file.Value = @"${basedir}/Sytavik/Logs/Debug-${shortdate}.log";
                name.Attributes.Append(file);
                var layout = doc.CreateAttribute("layout");
                layout.Value = @"${longdate} ${uppercase:${level}} ${logger} ${message} ${exception:format=message} ${exception:format=ToString,StackTrace}";
                name.Attributes.Append(layout);
                var keepFileOpen = doc.CreateAttribute("keepFileOpen");
                keepFileOpen.Value = @"true";
                name.Attributes.Append(keepFileOpen);
                var encoding = doc.CreateAttribute("encoding");
                encoding.Value = @"utf-8";
                name.Attributes.Append(encoding);

                return name;
            }
        }

        private class DevelopmentErrorFileTarget : ITarget
        {
            public XmlNode GetNode(XmlDocument doc)
            {
                var name = doc.CreateElement("target");
                var type = doc.CreateAttribute("xsi:type");
                type.Value = "File";
                name.Attributes.Append(type);
                var fileName = doc.CreateAttribute("name");
                fileName.Value = "ErrorFile";
                name.Attributes.Append(fileName);
                var file = doc.CreateAttribute("fileName");
                file.Value = @"${basedir}/Sytavik/Logs/Error-${shortdate}.log";
                name.Attributes.Append(file);
                var layout = doc.CreateAttribute("layout");
                layout.Value = @"${longdate} ${uppercase:${level}} ${logger} ${message} ${exception:format=message} ${exception:format=ToString,StackTrace}";
                name.Attributes.Append(layout);
                var keepFileOpen = doc.CreateAttribute("keepFileOpen");
                keepFileOpen.Value = @"true";
                name.Attributes.Append(keepFileOpen);
                var encoding = doc.CreateAttribute("encoding");
                encoding.Value = @"utf-8";
                name.Attributes.Append(encoding);

                return name;
            }
        }

        /// <summary>
        /// NLog's Debugger target writes to the output of an attached debugger, so it needs no file
        /// name, keep-open or encoding attributes, only a name and a layout.
        /// </summary>
        private class DevelopmentDebuggerTarget : ITarget
        {
            public XmlNode GetNode(XmlDocument doc)
            {
                var name = doc.CreateElement("target");
                var type = doc.CreateAttribute("xsi:type");
                type.Value = "Debugger";
                name.Attributes.Append(type);
                var fileName = doc.CreateAttribute("name");
                fileName.Value = "Debugger";
                name.Attributes.Append(fileName);
                var layout = doc.CreateAttribute("layout");
                layout.Value = @"${longdate} ${uppercase:${level}} ${logger} ${message} ${exception:format=message} ${exception:format=ToString,StackTrace}";
                name.Attributes.Append(layout);

                return name;
            }
        }

        /// <summary>
        /// Trace is NLog's lowest level, so this rule passes every message to DebugFile.
        /// </summary>
        private class DevelopmentDebugFileRule : IRule
        {
            public XmlNode GetNode(XmlDocument doc)
            {
                var name = doc.CreateElement("logger");
                var nameName = doc.CreateAttribute("name");
                nameName.Value = "*";
                name.Attributes.Append(nameName);
                var minlevel = doc.CreateAttribute("minlevel");
                minlevel.Value = "Trace";
                name.Attributes.Append(minlevel);
                var writeTo = doc.CreateAttribute("writeTo");
                writeTo.Value = "DebugFile";
                name.Attributes.Append(writeTo);

                return name;
            }
        }

        private class DevelopmentErrorFileRule : IRule
        {
            public XmlNode GetNode(XmlDocument doc)
            {
                var name = doc.CreateElement("logger");
                var nameName = doc.CreateAttribute("name");
                nameName.Value = "*";
                name.Attributes.Append(nameName);
                var minlevel = doc.CreateAttribute("minlevel");
                minlevel.Value = "Error";
                name.Attributes.Append(minlevel);
                var writeTo = doc.CreateAttribute("writeTo");
                writeTo.Value = "ErrorFile";
                name.Attributes.Append(writeTo);

                return name;
            }
        }

        /// <summary>
        /// Sends every message to the debugger as well. In development, one Error call is therefore
        /// written three times: to DebugFile, to ErrorFile and to the debugger.
        /// </summary>
        private class DevelopmentDebuggerRule : IRule
        {
            public XmlNode GetNode(XmlDocument doc)
            {
                var name = doc.CreateElement("logger");
                var nameName = doc.CreateAttribute("name");
                nameName.Value = "*";
                name.Attributes.Append(nameName);
                var minlevel = doc.CreateAttribute("minlevel");
                minlevel.Value = "Trace";
                name.Attributes.Append(minlevel);
                var writeTo = doc.CreateAttribute("writeTo");
                writeTo.Value = "Debugger";
                name.Attributes.Append(writeTo);

                return name;
            }
        }
        #endregion

        #region 運用向けコンフィグ
        /// <summary>
        /// Returns the production setup with one file target and one rule, so only Error and Fatal
        /// messages are written, and only to the daily error file.
        /// </summary>
        public static string GetProductionLogConfig()
        {
            var productionConfig = new ProductionConfig();
            return productionConfig.GetConfig();
        }

        private class ProductionConfig : IConfig
        {
            public string GetConfig()
            {
                var doc = CreateLogConfigXmlDocument();

                var root = doc.DocumentElement;
                var targets = root.SelectSingleNode("targets");
                if (targets != null)
                {
                    var target = new ProductionTarget();
                    var file = target.GetNode(doc);
                    targets.AppendChild(file);
                }

                var rules = root.SelectSingleNode("rules");
                if (rules != null)
                {
                    var rule = new ProductionRule();
                    var file = rule.GetNode(doc);
                    rules.AppendChild(file);
                }

                return GetXMlDocumentStr(doc);
            }
        }

        /// <summary>
        /// Shares the name ErrorFile and the file path pattern with the other setups, but its
        /// layout ends after the message.
        /// </summary>
        private class ProductionTarget : ITarget
        {
            public XmlNode GetNode(XmlDocument doc)
            {
                var name = doc.CreateElement("target");
                var type = doc.CreateAttribute("xsi:type");
                type.Value = "File";
                name.Attributes.Append(type);
                var fileName = doc.CreateAttribute("name");
                fileName.Value = "ErrorFile";
                name.Attributes.Append(fileName);
                var file = doc.CreateAttribute("fileName");
                file.Value = @"${basedir}/Sytavik/Logs/Error-${shortdate}.log";
                name.Attributes.Append(file);
                var layout = doc.CreateAttribute("layout");
                // Without the exception renderers, the exception message and stack trace of a
                // logged exception are not added to the line.
                layout.Value = @"${longdate} ${uppercase:${level}} ${logger} ${message}";
                name.Attributes.Append(layout);
                var keepFileOpen = doc.CreateAttribute("keepFileOpen");
                keepFileOpen.Value = @"true";
                name.Attributes.Append(keepFileOpen);
                var encoding = doc.CreateAttribute("encoding");
                encoding.Value = @"utf-8";
                name.Attributes.Append(encoding);

                return name;
            }
        }

        /// <summary>
        /// Only Error and Fatal reach ErrorFile, and everything below Error is discarded in
        /// production.
        /// </summary>
        private class ProductionRule : IRule
        {
            public XmlNode GetNode(XmlDocument doc)
            {
                var name = doc.CreateElement("logger");
                var nameName = doc.CreateAttribute("name");
                nameName.Value = "*";
                name.Attributes.Append(nameName);
                var minlevel = doc.CreateAttribute("minlevel");
                minlevel.Value = "Error";
                name.Attributes.Append(minlevel);
                var writeTo = doc.CreateAttribute("writeTo");
                writeTo.Value = "ErrorFile";
                name.Attributes.Append(writeTo);

                return name;
            }
        }
        #endregion

        #region インターフェース
        /// <summary>
        /// IConfig produces the final text. ITarget and IRule each create one element in a document
        /// they are given and leave appending to the caller.
        /// </summary>
        private interface IConfig
        {
            string GetConfig();
        }

        private interface ITarget
        {
            XmlNode GetNode(XmlDocument doc);
        }

        private interface IRule
        {
            XmlNode GetNode(XmlDocument doc);
        }
        #endregion

        #region 共通処理
        /// <summary>
        /// Serialises the document into a memory stream and reads it back as a string.
        /// </summary>
        private static string GetXMlDocumentStr(XmlDocument doc)
        {
            var stream = new MemoryStream();
            // Encoding.UTF8 writes a byte order mark at the start of the stream. The StreamReader
            // below detects it and does not put it in the returned string.
            var writer = new XmlTextWriter(stream, System.Text.Encoding.UTF8);
            writer.Formatting = Formatting.Indented;

            doc.Save(writer);

            var reader = new System.IO.StreamReader(stream, System.Text.Encoding.UTF8);
            // Saving leaves the position at the end of the written data. Without the reset to the
            // start, ReadToEnd would return an empty string.
            stream.Position = 0;
            string xmlString = reader.ReadToEnd();
            // StreamReader.Close also closes the stream it reads from.
            reader.Close();
            stream.Close();

            return xmlString;
        }

        /// <summary>
        /// Builds the skeleton that every setup starts from: an nlog root with the schema
        /// attributes and global settings, plus empty targets and rules children that the config
        /// classes find and fill.
        /// </summary>
        private static XmlDocument CreateLogConfigXmlDocument()
        {
            var doc = new XmlDocument();
            var root = doc.CreateElement("nlog");
            var xmlns = doc.CreateAttribute("xmlns");
            xmlns.Value = "http://www.nlog-project.org/schemas/NLog.xsd";
            root.Attributes.Append(xmlns);
            // This declaration binds the xsi prefix used by xsi:schemaLocation below and by the
            // xsi:type attribute of every target.
            var xsi = doc.CreateAttribute("xmlns:xsi");
            xsi.Value = "http://www.w3.org/2001/XMLSchema-instance";
            root.Attributes.Append(xsi);
            var schemaLocation = doc.CreateAttribute("xsi:schemaLocation");
            schemaLocation.Value = "http://www.nlog-project.org/schemas/NLog.xsd NLog.xsd";
            root.Attributes.Append(schemaLocation);
            var autoReload = doc.CreateAttribute("autoReload");
            // With autoReload false, NLog does not watch for changes to the configuration.
            autoReload.Value = "false";
            root.Attributes.Append(autoReload);
            var throwExceptions = doc.CreateAttribute("throwExceptions");
            // With throwExceptions false, NLog's own errors are not thrown into the application.
            throwExceptions.Value = "false";
            root.Attributes.Append(throwExceptions);
            var internalLogLevel = doc.CreateAttribute("internalLogLevel");
            // Off disables NLog's internal logging, so the internal log file below is named but
            // nothing is written to it at this level.
            internalLogLevel.Value = "Off";
            root.Attributes.Append(internalLogLevel);
            var internalLogFile = doc.CreateAttribute("internalLogFile");
            var applicationDomain = System.AppDomain.CurrentDomain;
            // The internal log path is resolved here from the application base directory with
            // backslashes, while the targets use NLog's ${basedir} with forward slashes. Both
            // point to the same Sytavik\Logs folder.
            var internalLogFileValue = Path.Combine(applicationDomain.BaseDirectory, @"Sytavik\Logs\nlog-internal.log");
            internalLogFile.Value = internalLogFileValue;
            root.Attributes.Append(internalLogFile);

            var targets = doc.CreateElement("targets");
            root.AppendChild(targets);

            var rules = doc.CreateElement("rules");
            root.AppendChild(rules);

            // The root is attached last. Its children can be appended before that because all of
            // them were created by this same XmlDocument.
            doc.AppendChild(root);

            return doc;
        }
        #endregion
    }
}
