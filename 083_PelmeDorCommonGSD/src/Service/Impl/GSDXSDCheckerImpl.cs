/*
 * Validates a GSD XML file against an XSD that is named in the file's xsi:schemaLocation
 * attribute, and posts every problem to the /GSD/Check/AddReport URI through the event server
 * client. Check passes through fixed stages: empty path, missing file, unloadable XML, no schema
 * name, missing XSD and schema errors. Each failed stage posts one report with the same four
 * fields, which are a translated status, a translated type and a message. The constructor builds
 * the XSD folder once from the application base directory. Only a file whose XSD exists and that
 * raises no error-level validation event returns true.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Schema;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "GSDXSDChecker", Type = typeof(IGSDXSDChecker))]
    public class GSDXSDCheckerImpl : IGSDXSDChecker
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Set only in the constructor; every XSD name found in a file is resolved inside this
        /// folder.
        /// </summary>
        private string XSDIndexPath;

        /// <summary>
        /// Used only by AddReport. Nothing in this class assigns it, so posting a report while it
        /// is still null throws a NullReferenceException.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Turns ${...} keys into display text for statuses, types and messages; several of the
        /// translated messages are format strings that are filled with a file name or path.
        /// </summary>
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        /// <summary>
        /// 检查XSD
        /// </summary>
        public Boolean Check(String param)
        {
            log.Debug("检查GSD文件是否合法...");
            // Stays false through every early failure. It becomes true only once the XSD file is
            // found, and the validation callback can set it back to false.
            Boolean flag = false;
            // Every report carries this same status and the error type, whichever stage fails.
            String UninstallText = LanguageHelper.Translate("${GSD.Checker.Uninstall}");
            String ErrorText = LanguageHelper.Translate("${GSD.MessageType.Error}");
            if (String.IsNullOrEmpty(param))
            {
                String message = LanguageHelper.Translate("${GSD.Checker.XSD.PathNULL}");
                // Path.GetFileName returns null for null input and an empty string for empty
                // input, so this report carries no real file name.
                String FileName = Path.GetFileName(param);
                JToken Report = new JObject();
                Report["FileName"] = FileName;
                Report["Status"] = UninstallText;
                Report["Type"] = ErrorText;
                Report["Message"] = message;
                AddReport(Report);
            }
            else if(!File.Exists(param))
            {
                String message = LanguageHelper.Translate("${GSD.Checker.XSD.FileNotExit}");
                // The translated text is a format string: {0} receives the full path, while
                // FileName in the report holds only the last path segment.
                String msg = String.Format(message, param);
                String FileName = Path.GetFileName(param);
                JToken Report = new JObject();
                Report["FileName"] = FileName;
                Report["Status"] = UninstallText;
                Report["Type"] = ErrorText;
                Report["Message"] = msg;
                AddReport(Report);
            }
            else
            {
                String FileName = Path.GetFileName(param);
                String XSDPath = null;
                XmlDocument file = new XmlDocument();
                // Load throws on a malformed or unreadable file, and that exception is turned
                // into a report.
                try
                {
                    file.Load(param);
                }
                catch (Exception ex)
                {
                    JToken Report = new JObject();
                    Report["FileName"] = FileName;
                    Report["Status"] = UninstallText;
                    Report["Type"] = ErrorText;
                    Report["Message"] = ex.Message;
                    AddReport(Report);
                    // Returns false at once, so no later stage runs for a file that cannot be
                    // parsed.
                    return flag;
                }
                // The indexer matches the qualified attribute name, so a document that binds the
                // schema-instance namespace to a prefix other than xsi gets null here and ends in
                // the missing-schema report.
                XmlAttribute RootNode = file.DocumentElement.Attributes["xsi:schemaLocation"];
                if (RootNode != null && !String.IsNullOrEmpty(RootNode.Value))
                {
                    String value = RootNode.Value;
                    // Case-insensitive match for a backslash, "xsd", a backslash, then anything
                    // that ends in "xsd". It is the leftmost such run, so "C:\GSD\xsd\Profile.xsd"
                    // yields "\xsd\Profile.xsd". A value written only with forward slashes does
                    // not match.
                    Regex regex = new Regex(@"\\xsd\\.*.xsd$", RegexOptions.Compiled | RegexOptions.IgnoreCase);
                    Match match = regex.Match(value);
                    if (match.Success && !String.IsNullOrEmpty(match.Value))
                    {
                        String path = match.Value;
                        // Removes every backslash-xsd run together with any backslashes that
                        // follow it, so "\xsd\Profile.xsd" becomes "Profile.xsd".
                        Regex regex2 = new Regex(@"\\xsd\\*", RegexOptions.Compiled | RegexOptions.IgnoreCase);
                        XSDPath = regex2.Replace(path, "");//取出xsd文件名
                    }
                }

                // Reached when the attribute is missing or empty, or when its value holds no
                // backslash-xsd path ending in xsd.
                if (String.IsNullOrEmpty(XSDPath))
                {
                    String message = LanguageHelper.Translate("${GSD.Checker.XSD.SchemaLocationNULL}");
                    String msg = String.Format(message, FileName);
                    JToken Report = new JObject();
                    Report["FileName"] = FileName;
                    Report["Status"] = UninstallText;
                    Report["Type"] = ErrorText;
                    Report["Message"] = msg;
                    AddReport(Report);
                }
                else
                {
                    // The directory written in the attribute is discarded; only the part after the
                    // backslash-xsd segment is looked up under XSDIndexPath.
                    String XSDFile = Path.Combine(XSDIndexPath, XSDPath);
                    if(!File.Exists(XSDFile))
                    {
                        String message = LanguageHelper.Translate("${GSD.Checker.XSD.XSDFileNotExist}");
                        String msg = String.Format(message, FileName, XSDPath);
                        JToken Report = new JObject();
                        Report["FileName"] = FileName;
                        Report["Status"] = UninstallText;
                        Report["Type"] = ErrorText;
                        Report["Message"] = msg;
                        AddReport(Report);
                    }
                    else
                    {
                        // Set before validation so that a run with no error events leaves it true.
                        // The callback runs synchronously inside Validate and clears it on the
                        // first error.
                        flag = true;
                        // Sharing the document's NameTable keeps name comparison consistent
                        // between the loaded document and the schema set.
                        XmlSchemaSet xmlScheSet = new XmlSchemaSet(file.NameTable);
                        // The XSD is registered under this one fixed target namespace; the
                        // namespace actually used in the document is never read.
                        xmlScheSet.Add("http://www.profibus.com/GSDML/2003/11/DeviceProfile", XSDFile);
                        file.Schemas = xmlScheSet;
                        // Because a handler is supplied, validation problems arrive as events
                        // rather than exceptions. Each error-level event with a non-empty message
                        // posts its own report, so one file can produce several reports.
                        file.Validate(delegate (Object sender, ValidationEventArgs e)
                        {
                            if (e == null)
                                return;
                            // Warnings are ignored and leave the result unchanged.
                            if (e.Severity != XmlSeverityType.Error)
                                return;
                            XmlSchemaException ex = e.Exception;
                            if (ex == null)
                                return;
                            String message = ex.Message;
                            if (String.IsNullOrEmpty(ex.Message))
                                return;
                            // flag is a captured local, so clearing it here changes the value
                            // Check returns after Validate finishes.
                            flag = false;
                            JToken Report = new JObject();
                            Report["FileName"] = FileName;
                            Report["Status"] = UninstallText;
                            Report["Type"] = ErrorText;
                            Report["Message"] = message;
                            AddReport(Report);
                        });
                    }
                }
            }          
            
            log.Debug("检查完成");
            // For example, a file whose XSD exists but raises two schema errors posts two reports
            // and returns false.
            return flag;
        }

        public GSDXSDCheckerImpl()
        {
            // The result is <base>\Sytavik\Data\GSD\xsd. The path is fixed here and not
            // configurable.
            String RootPath = AppDomain.CurrentDomain.BaseDirectory;
            String Community_SytavikPath = Path.Combine(RootPath, "Sytavik");
            String DataPath = Path.Combine(Community_SytavikPath, "Data");
            String GSDPath = Path.Combine(DataPath, "GSD");
            String xsd = Path.Combine(GSDPath, "xsd");
            XSDIndexPath = xsd;
        }

        /// <summary>
        /// 调用GSD进行检查模块添加提示信息，注意：这里存在硬编码
        /// </summary>
        private void AddReport(JToken param)
        {
            log.Debug("调用GSD检查模块添加检查报告");
            // Success or failure of the request is only logged and nothing goes back to Check, so
            // a report that fails to post does not change the result.
            ServerClient.CreateRequest("/GSD/Check/AddReport", param).Success(delegate (object _)
            {
                log.Debug("GSD检查模块成功添加检查报告");
            }).Error(delegate (Exception ex)
            {
                log.Error(ex, "GSD检查模块未能成功添加检查报告");
            }).Request();
        }
    }
}
