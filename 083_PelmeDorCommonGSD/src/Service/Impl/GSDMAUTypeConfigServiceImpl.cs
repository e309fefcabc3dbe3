/*
 * Loads a set of MAU types once from MAUTypes.xml at construction and hands out copies of them.
 * Each usable MAUType element becomes a JObject with Key, Value and Name, where a Name written as
 * ${...} is translated through the language helper. Entries are stored in a dictionary keyed by
 * their Value attribute, not by Key. GetMAUTypeList returns clones of all entries and
 * GetMAUTypeByValue returns the clone for one Value. Both return null when the file was missing or
 * gave no entries.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using PelmeDor.Common.GSD.Dao;
using PelmeDor.Common.GSD.Service;
using TorvoLin;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "GSDMAUTypeConfigService", Type = typeof(IGSDMAUTypeConfigService))]
    public class GSDMAUTypeConfigServiceImpl : IGSDMAUTypeConfigService
    {
        /// <summary>
        /// 获取日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 多语言
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// 内存列表
        /// </summary>
        private Dictionary<string, JToken> MAUTypeList;

        /// <summary>
        /// 获取链路单元类型列表接口
        /// </summary>
        /// <returns>列表</returns>
        public JArray GetMAUTypeList()
        {
            log.Debug("获取GSD介质连接单元类型列表...");
            JArray result = null;
            // MAUTypeList stays null when the XML file is absent or has no MAUType nodes, so this
            // method then returns null.
            if (MAUTypeList != null && MAUTypeList.Count > 0)
            {
                result = new JArray();
                foreach(string key in MAUTypeList.Keys)
                {
                    JToken temp = MAUTypeList[key];
                    if (temp != null)
                    {
                        // Entries are cloned so callers cannot alter the shared dictionary.
                        JToken clone = temp.DeepClone();
                        result.Add(clone);
                    }
                }
            }
            log.Debug("获取完成");

            if (result != null && result.Count > 0)
            {
                return result;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 获取链路单元类型接口
        /// </summary>
        /// <returns>类型</returns>
        public JToken GetMAUTypeByValue(string param)
        {
            log.Debug("获取GSD介质连接单元类型...");

            JToken result = null;
            if(MAUTypeList != null && MAUTypeList.Count > 0)
            {
                // The lookup is by the Value attribute, not Key; param must not be null, as
                // Dictionary.ContainsKey throws ArgumentNullException for a null key.
                if (MAUTypeList.ContainsKey(param))
                {
                    JToken type = MAUTypeList[param];
                    if(type != null)
                    {
                        result = type.DeepClone();
                    }
                }
            }
            log.Debug("获取完成");
            return result;
        }

        /// <summary>
        /// 构造
        /// </summary>
        public GSDMAUTypeConfigServiceImpl()
        {
            InitTypeList();
        }

        /// <summary>
        /// 初始化列表
        /// </summary>
        private void InitTypeList()
        {
            // The root directory comes from the "DataType" service, and the file is read from
            // <root>/P600/GSD/config/MAUTypes.xml.
            string gsdRoot = TAppManager.TApp.GetService<string>("DataType");
            string hardwarePath = Path.Combine(gsdRoot, "P600");
            string gsdPath = Path.Combine(hardwarePath, "GSD");
            string configPath = Path.Combine(gsdPath, "config");
            string gsdFilePath = Path.Combine(configPath, "MAUTypes.xml");
            // With no file the dictionary is never created and both getters return null; a file
            // that exists but is not well-formed XML makes Load throw, and the exception leaves
            // the constructor.
            if (File.Exists(gsdFilePath))
            {
                XmlDocument document = new XmlDocument();
                //加载xml文件
                document.Load(gsdFilePath);
                //获取类型节点
                XmlNodeList typeList = document.DocumentElement.SelectNodes("MAUType");
                // SelectNodes("MAUType") only takes direct children of the root element with that
                // name, so nested elements are not read.
                if(typeList != null && typeList.Count > 0)
                {
                    // The helper is fetched from TAppManager here, not from the LanguageHelper
                    // field, and only once nodes exist to translate.
                    ILanguageHelper languageHelper = TAppManager.TApp.GetService<ILanguageHelper>("LanguageHelper");
                    MAUTypeList = new Dictionary<string, JToken>();
                    foreach (XmlNode node in typeList)
                    {
                        string key = null;
                        XmlAttribute oKey = node.Attributes["Key"];
                        if(oKey != null)
                        {
                            key = oKey.Value;
                        }
                        string value = null;
                        XmlAttribute oValue = node.Attributes["Value"];
                        if(oValue != null)
                        {
                            value = oValue.Value;
                        }
                        string name = null;
                        XmlAttribute oName = node.Attributes["Name"];
                        if(oName != null)
                        {
                            name = oName.Value;
                        }
                        if (!string.IsNullOrEmpty(name))
                        {
                            // Only names written fully as ${...} are looked up; plain text names
                            // are kept as written, so Name="10BASE" stays 10BASE.
                            if (name.StartsWith("${") && name.EndsWith("}"))
                            {
                                name = languageHelper.Translate(name);
                            }
                        }

                        // An element missing Key, Value or Name, or with any of them empty, is
                        // skipped rather than stored with blanks.
                        if(string.IsNullOrEmpty(key))
                        {
                            continue;
                        }
                        if(string.IsNullOrEmpty(value))
                        {
                            continue;
                        }
                        if (string.IsNullOrEmpty(name))
                        {
                            continue;
                        }
                        // The first occurrence wins: a later MAUType with the same Value is
                        // ignored even if its Key or Name differs.
                        if(MAUTypeList.ContainsKey(value))
                        {
                            continue;
                        }

                        // The stored object keeps the already translated Name, so GetMAUTypeList
                        // and GetMAUTypeByValue return display text rather than ${...} keys.
                        JToken type = new JObject();
                        type["Key"] = key;
                        type["Value"] = value;
                        type["Name"] = name;
                        MAUTypeList.Add(value, type);
                    }
                }
            }
        }

    }
}
