/*
 * Builds a summary of one GSD XML file: name, full path, a version taken from the file name,
 * display names of its languages, its info text, and whether the business module reports it
 * installed. GetFile parses the document once and hands it, with the shared namespace manager, to
 * GetLanguage and GetInfo, while GetVersion works on the path alone. The install check and the
 * language name lookups both go out as requests through the event server client. A file that fails
 * to load produces null, not a partial object.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "GSDFileBAHardwareService", Type = typeof(IGSDFileBAHardwareService))]
    public class GSDFileBAHardwareServiceImpl : IGSDFileBAHardwareService
    {
        /// <summary>
        /// Client for the request paths used below; each call registers Success and Error callbacks
        /// before Request is sent.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Preferred language code for the info text; "en", or a code the file does not contain,
        /// falls back to PrimaryLanguage.
        /// </summary>
        [AppResource("GSDLanguage")]
        public string GSDLanguage;

        public JToken GetFile(string param)
        {
            log.Debug("获取GSD文件...");

            JToken view = null;

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                // Any exception raised while loading ends the method here with null, so no partial
                // view is returned.
                doc.Load(param);
            }
            catch (Exception ex)
            {
                log.Error(ex, "GSD文件加载失败");
                log.Debug("获取完成");
                return view;
            }

            XmlNamespaceManager namespaceManager = new XmlNamespaceManager(doc.NameTable);
            namespaceManager.AddNamespace("gsd", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            namespaceManager.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");

            view = new JObject();

            string fileName = Path.GetFileName(param);
            view["FileName"] = fileName;

            view["FilePath"] = param;

            string version = GetVersion(param);
            view["Version"] = version;

            string language = GetLanguage(doc, namespaceManager);
            view["Language"] = language;

            string info = GetInfo(doc, namespaceManager);
            view["Info"] = info;

            log.Debug("调用业务模块检查GSD文件是否已安装");
            bool installed = false;
            // installed starts false and only the Success callback sets it, so a failed request
            // reports the file as not installed.
            ServerClient.CreateRequest("/Business/GSD/File/IsInstalled", fileName)
             .Success(delegate (object installedObject)
             {
                 log.Debug("业务模块成功检查GSD文件是否已安装");
                 installed = (bool)installedObject;
             }).Error(delegate (Exception ex)
             {
                 log.Error(ex, "业务模块未能成功检查GSD文件是否已安装");
             }).Request();
            view["IsInstalled"] = installed;

            log.Debug("获取完成");
            return view;
        }

        /// <summary>
        /// Takes the second dash-separated part of the file name without its extension; e.g.
        /// "Device-V2.3-Vendor.xml" gives "Device-V2.3-Vendor", which splits into three parts, and
        /// "V2.3" is returned. A name with no dash yields one part and returns null.
        /// </summary>
        private string GetVersion(string param)
        {
            string version = null;

            string name = Path.GetFileNameWithoutExtension(param);
            if (string.IsNullOrEmpty(name))
            {
                return version;
            }

            string[] nameArray = name.Split('-');
            if(nameArray == null)
            {
                return version;
            }

            if(nameArray.Length < 2)
            {
                return version;
            }

            version = nameArray[1];

            return version;
        }

        /// <summary>
        /// Collects language codes and maps each to a display name, joined with commas in list
        /// order. "en" is always placed first, followed by every non-empty xml:lang value under
        /// ExternalTextList/Language; a file that also lists "en" adds it twice, so its name
        /// appears twice. Codes whose lookup fails or returns no Name are skipped, so the result
        /// can be an empty string.
        /// </summary>
        private string GetLanguage(XmlDocument doc, XmlNamespaceManager namespaceManager)
        {
            string language = null;

            List<String> languageList = new List<String>();
            languageList.Add("en");

            XmlNodeList languageNodeList = doc.DocumentElement.SelectNodes("gsd:ProfileBody/gsd:ApplicationProcess/gsd:ExternalTextList/gsd:Language", namespaceManager);
            if(languageNodeList != null && languageNodeList.Count > 0)
            {
                foreach (XmlNode node in languageNodeList)
                {
                    // The indexer matches the attribute by its qualified name, here lang in the
                    // reserved xml namespace.
                    XmlAttribute langAttribute = node.Attributes["xml:lang"];
                    if(langAttribute == null)
                    {
                        continue;
                    }

                    String lang = langAttribute.Value;
                    if (String.IsNullOrEmpty(lang))
                    {
                        continue;
                    }

                    languageList.Add(lang);
                }
            }

            StringBuilder builder = new StringBuilder();
            foreach (string val in languageList)
            {
                log.Debug("调用配置模块获取GSD语言");
                JToken languageJToken = null;
                // One request is sent per code; languageJToken stays null unless the Success
                // callback supplies a JToken.
                ServerClient.CreateRequest("/Config/GSD/GetLanguageByValue", val)
                .Success(delegate (object languageObject)
                {
                    log.Debug("配置模块成功获取GSD语言");
                    languageJToken = languageObject as JToken;
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "配置模块未能成功获取GSD语言");
                }).Request();

                if(languageJToken == null)
                {
                    continue;
                }

                string name = languageJToken.Value<String>("Name");
                if (String.IsNullOrEmpty(name))
                {
                    continue;
                }

                // A comma goes before every name except the first, e.g. English,German.
                if(builder.Length > 0)
                {
                    builder.Append(",");
                }

                builder.Append(name);
            }

            language = builder.ToString();

            return language;
        }

        /// <summary>
        /// Resolves the device's info text in two steps: first the TextId of
        /// DeviceIdentity/InfoText, then the Value of the Text entry with that TextId inside the
        /// chosen language block. Any missing node or attribute, or an empty value along the way,
        /// returns null.
        /// </summary>
        private string GetInfo(XmlDocument doc, XmlNamespaceManager namespaceManager)
        {
            string info = null;

            XmlNode infoTextNode = doc.DocumentElement.SelectSingleNode("gsd:ProfileBody/gsd:DeviceIdentity/gsd:InfoText", namespaceManager);
            if(infoTextNode == null)
            {
                return info;
            }

            XmlAttribute textIdAttribute = infoTextNode.Attributes["TextId"];
            if(textIdAttribute == null)
            {
                return info;
            }
            
            string infoTextId = textIdAttribute.Value;
            if(String.IsNullOrEmpty(infoTextId))
            {
                return info;
            }

            XmlNode languageNode = null;
            // For "en", and for any code with no matching Language element, the lookup falls
            // through to PrimaryLanguage below.
            if (GSDLanguage != "en")
            {
                languageNode = doc.DocumentElement.
                    SelectSingleNode("gsd:ProfileBody/gsd:ApplicationProcess/gsd:ExternalTextList/gsd:Language[@xml:lang='" + GSDLanguage + "']", namespaceManager);
            }

            if(languageNode == null)
            {
                languageNode = doc.DocumentElement.
                    SelectSingleNode("gsd:ProfileBody/gsd:ApplicationProcess/gsd:ExternalTextList/gsd:PrimaryLanguage", namespaceManager);
            }

            if(languageNode == null)
            {
                return info;
            }

            // Searches only within the chosen language block, so a TextId defined only in another
            // block is not found.
            XmlNode infoTextNodeInfo = languageNode.SelectSingleNode("gsd:Text[@TextId='" + infoTextId + "']", namespaceManager);
            if(infoTextNodeInfo == null)
            {
                return info;
            }

            XmlAttribute valueAttribute = infoTextNodeInfo.Attributes["Value"];
            if(valueAttribute == null)
            {
                return info;
            }

            string infoTextInfo = valueAttribute.Value;
            if (String.IsNullOrEmpty(infoTextInfo))
            {
                return info;
            }

            info = infoTextInfo;

            return info;
        }
        
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
