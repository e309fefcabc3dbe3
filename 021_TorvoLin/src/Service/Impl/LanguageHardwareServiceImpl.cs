/*
 * Builds one JSON array of languages by scanning a directory for XML files and converting each
 * file's Language elements through the injected reader. The directory path and the reader are
 * injected resources and must be set before GetLanguageList runs. A missing path or folder and
 * unreadable files are logged rather than thrown, and the method returns null whenever no language
 * was collected.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;
using System.Text;
using TorvoLin.XML;

namespace TorvoLin.Service.Impl
{
    [AppService(Name = "LanguageHardwareService", Type =typeof(ILanguageHardwareService))]
    public class LanguageHardwareServiceImpl: ILanguageHardwareService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        [AppResource("LanguageXmlReader")]
        public ILanguageXmlReader LanguageXmlReader;
        /// <summary>
        /// Read only by GetLanguageList; a null or empty value makes it log an error and return
        /// null.
        /// </summary>
        [AppResource("LanguagesDirectoryPath")]
        public string LanguagesDirectoryPath;

        public JArray GetLanguageList()
        {
            log.Debug("获取语言列表...");
            JArray result = null;
            // The do/while(false) block gives each check a break that skips straight to the final
            // return with result still null.
            do
            {
                if (string.IsNullOrEmpty(LanguagesDirectoryPath))
                {
                    log.Error("无法获取数据存储路径");
                    break;
                }

                if (!Directory.Exists(LanguagesDirectoryPath))
                {
                    StringBuilder builder = new StringBuilder("语言存储路径[");
                    builder.Append(LanguagesDirectoryPath);
                    builder.Append("]不存在");
                    log.Error(builder.ToString());
                    break;
                }

                // Matches only .xml files directly in the folder, not in subfolders.
                string[] files = Directory.GetFiles(LanguagesDirectoryPath, "*.xml");
                if(files == null)
                {
                    log.Debug("语言文件列表为空");
                    break;
                }

                if(files.Length < 1)
                {
                    log.Debug("语言文件列表为空");
                    break;
                }

                // Created only once files exist, so every earlier break leaves result null.
                result = new JArray();

                foreach(string file in files)
                {
                    StringBuilder builder = new StringBuilder("加载语言文件[");
                    builder.Append(file);
                    builder.Append("]");
                    log.Debug(builder.ToString());

                    XmlDocument xDoc = new XmlDocument();
                    // A file that fails to load is logged and skipped, so one malformed file does
                    // not stop the others.
                    try
                    {
                        xDoc.Load(file);
                    }
                    catch (Exception e)
                    {
                        StringBuilder builderTemp = new StringBuilder("语言文件[");
                        builderTemp.Append(file);
                        builderTemp.Append("]不合法");
                        log.Error(e, builderTemp.ToString());
                        continue;
                    }

                    // Selects only the Language elements that are direct children of the root
                    // element; deeper ones are ignored.
                    XmlNodeList xNodeList = xDoc.DocumentElement.SelectNodes("Language");
                    if(xNodeList == null)
                    {
                        StringBuilder builderEmpty = new StringBuilder("语言文件[");
                        builderEmpty.Append(file);
                        builderEmpty.Append("]为空");
                        log.Warn(builderEmpty.ToString());
                        continue;
                    }

                    if(xNodeList.Count < 1)
                    {
                        StringBuilder builderEmpty = new StringBuilder("语言文件[");
                        builderEmpty.Append(file);
                        builderEmpty.Append("]为空");
                        log.Warn(builderEmpty.ToString());
                        continue;
                    }

                    // A null or empty array adds nothing for this file.
                    JArray jTextArray = LanguageXmlReader.ToView(xNodeList);
                    if(jTextArray != null && jTextArray.Count > 0)
                    {
                        foreach(JToken jLanguageToken in jTextArray)
                        {
                            // Cloning gives result its own tokens, detached from the array the
                            // reader returned.
                            JToken jLanguageTokenForAdd = jLanguageToken.DeepClone();
                            result.Add(jLanguageTokenForAdd);
                        }
                    }
                }
            } while (false);
            log.Debug("获取完成");
            
            // An empty array is turned into null, so callers see the same null for no files and
            // for files without usable languages; two files, one unreadable and one with no
            // Language children, give null.
            if(result != null && result.Count > 0)
            {
                return result;
            }
            else
            {
                return null;
            }
        }
    }
}
