/*
 * Loads translation strings from XML files into the language service once, then resolves "${name}"
 * placeholders against it. Initialization builds the Languages folder path under StaticDataPath
 * and calls Load. Load imports only when the service reports no rows, so an existing store is not
 * reloaded. Each file holds Language elements with a name attribute and key children. Every
 * non-empty key is stored under that language, and also under "DEFAULT" when the language is
 * marked is_default. Translate tries the requested language, then the DEFAULT row, then returns
 * the key unchanged.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using System.IO;
using System.Xml;
using ValriNia.Service;
using Newtonsoft.Json.Linq;

namespace ValriNia
{    
    /// <summary>
    /// LanguageHelper
    /// </summary>
    public class LanguageHelperImpl : ILanguageHelper, IAppInitializable, IDisposable
    {
        /// <summary>
        /// 語系
        /// </summary>
        [AppResource("Language")]
        public string Language;

        /// <summary>
        /// 靜態資料路徑
        /// </summary>
        [AppResource("DataPath")]
        public string StaticDataPath;

        /// <summary>
        /// 語系服務
        /// </summary>
        [AppResource("LanguageService")]
        public ILanguageService LanguageService;

        /// <summary>
        /// 初始化
        /// </summary>
        public void Initialization()
        {            
            // With a StaticDataPath of "data" this gives "data\Languages" on Windows, because
            // Path.Combine inserts the separator. A null StaticDataPath makes Path.Combine throw
            // ArgumentNullException.
            string path = Path.Combine(this.StaticDataPath, "Languages");
            this.Load(path);
        }

        /// <summary>
        /// 翻譯
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public string Translate(string param)
        {
            // Uses the Language field as the target language; when no row exists for it, the
            // two-argument overload falls back to the DEFAULT entry.
            return this.Translate(param, this.Language);
        }
        /// <summary>
        /// 翻譯
        /// </summary>
        /// <param name="key"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        public string Translate(string key, string language)
        {
            // Only strings shaped as "${...}" are translated; anything else, including null and
            // empty, is returned as given. The null check must come first, because StartsWith on
            // null throws.
            if(key != null && key.Length > 0 && key.StartsWith("${") && key.EndsWith("}"))
            {
                string rtn = null;
                // Every "${" and "}" is removed, not only the outer pair: "${Title}" becomes
                // "Title", and "${a}b}" becomes "ab".
                string name = key.Replace("${", "").Replace("}", "");
                JToken param = new JObject();
                param["Language"] = language;
                param["Name"] = name;

                // Null when no row matches this language and name; otherwise a JSON object whose
                // "Value" property holds the text.
                JToken obj = LanguageService.GetLanguageByName(param);

                if(obj != null)
                {
                    rtn = obj.Value<string>("Value");
                }
                // An empty stored value counts as missing, so it also falls back. Example: "en"
                // has no "Title" row and DEFAULT has "Title" = "Main", so "${Title}" in "en"
                // yields "Main".
                if(rtn == null || rtn.Length < 1)
                {
                    param = null;
                    param = new JObject();
                    param["Language"] = "DEFAULT";
                    param["Name"] = name;
                    obj = null;
                    obj = LanguageService.GetLanguageByName(param);
                    if (obj != null)
                    {
                        rtn = obj.Value<string>("Value");
                    }
                }

                // When neither lookup yields text, the raw placeholder such as "${Title}" is
                // returned, so a missing key shows as the key instead of a blank.
                if(rtn != null && rtn.Length > 0)
                {
                    return rtn;
                }
                else
                {
                    return key;
                }
            }
            else
            {
                return key;
            }
        }
        /// <summary>
        /// 記憶體釋放
        /// </summary>
        public void Dispose()
        {            
            // Only drops the reference; no stored rows are removed.
            this.LanguageService = null;
        }
        /// <summary>
        /// Imports every *.xml file in the folder param, but only into an empty store; a missing
        /// folder or an empty folder leaves the store empty. The id counter is shared across all
        /// files and across both the named and DEFAULT passes. New rows therefore get ids 0, 1, 2
        /// and so on in insertion order.
        /// </summary>
        private void Load(String param)
        {      
            if(this.LanguageService.IsEmpty())
            {
                int id = 0;

                if (Directory.Exists(param))
                {
                    // Files are processed in the order Directory.GetFiles returns them; when two
                    // files set the same language and key, the later file wins through the update
                    // branch below.
                    String[] files = Directory.GetFiles(param, "*.xml");
                    if (files != null && files.Length > 0)
                    {
                        foreach (String file in files)
                        {
                            XmlDocument xmlDoc = new XmlDocument();
                            // With no resolver, parsing does not fetch external resources such as
                            // a referenced DTD or external entities.
                            xmlDoc.XmlResolver = null;
                            // A malformed file throws XmlException out of Load and Initialization,
                            // so files after it are not read.
                            xmlDoc.Load(file);

                            // Only direct Language children of the root element are read; the
                            // root's own name is not checked.
                            XmlNodeList langList = xmlDoc.DocumentElement.SelectNodes("Language");
                            if (langList != null && langList.Count > 0)
                            {
                                foreach (XmlNode lang in langList)
                                {
                                    XmlAttribute langName = lang.Attributes["name"];
                                    // A Language without a non-empty name skips its own keys, but
                                    // is still checked for is_default below.
                                    if (langName != null && langName.Value != null && langName.Value.Length > 0)
                                    {
                                        XmlNodeList keyList = lang.SelectNodes("key");
                                        if (keyList != null && keyList.Count > 0)
                                        {
                                            foreach (XmlNode key in keyList)
                                            {
                                                XmlAttribute keyName = key.Attributes["name"];
                                                if (keyName != null && keyName.Value != null && keyName.Value.Length > 0)
                                                {
                                                    String val = key.InnerText;
                                                    // Keys with empty text never produce a row, so
                                                    // Translate falls back for them.
                                                    if(val != null && val.Length > 0)
                                                    {
                                                        JToken param1 = new JObject();
                                                        param1["Language"] = langName.Value;
                                                        param1["Name"] = keyName.Value;

                                                        // The lookup comes first so that a repeated language
                                                        // and name pair updates the existing row instead of
                                                        // adding a second row with a new id.
                                                        JToken obj = this.LanguageService.GetLanguageByName(param1);

                                                        if (obj != null)
                                                        {
                                                            // obj came from GetLanguageByName and still carries
                                                            // its Id, so the update targets that same row.
                                                            obj["Value"] = val;
                                                            this.LanguageService.UpdateLanguage(obj);
                                                        }
                                                        else
                                                        {
                                                            JToken param2 = new JObject();
                                                            param2["Id"] = id;
                                                            param2["Language"] = langName.Value;
                                                            param2["Name"] = keyName.Value;
                                                            param2["Value"] = val;
                                                            this.LanguageService.AddLanguage(param2);
                                                            // Incremented only on insert, because updates reuse
                                                            // the stored Id.
                                                            id++;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    XmlAttribute langDefault = lang.Attributes["is_default"];
                                    if (langDefault != null && langDefault.Value != null && langDefault.Value.Length > 0)
                                    {
                                        // Only these four spellings mark the default; values such
                                        // as "yes" or "TRUE " with a trailing space are ignored.
                                        if(langDefault.Value == "TRUE" || langDefault.Value == "True" || langDefault.Value == "true" || langDefault.Value == "1")
                                        {
                                            // The same keys are read again and stored under the
                                            // fixed language "DEFAULT", which Translate uses as
                                            // its fallback. If several languages are marked
                                            // default, the one read last overwrites the keys they
                                            // share.
                                            XmlNodeList keyList = lang.SelectNodes("key");
                                            if (keyList != null && keyList.Count > 0)
                                            {
                                                foreach (XmlNode key in keyList)
                                                {
                                                    XmlAttribute keyName = key.Attributes["name"];
                                                    if (keyName != null && keyName.Value != null && keyName.Value.Length > 0)
                                                    {
                                                        String val = key.InnerText;
                                                        if(val != null && val.Length > 0)
                                                        {
                                                            JToken param1 = new JObject();
                                                            param1["Language"] = "DEFAULT";
                                                            param1["Name"] = keyName.Value;

                                                            JToken obj = this.LanguageService.GetLanguageByName(param1);

                                                            if (obj != null)
                                                            {
                                                                obj["Value"] = val;
                                                                this.LanguageService.UpdateLanguage(obj);
                                                            }
                                                            else
                                                            {
                                                                JToken param2 = new JObject();
                                                                param2["Id"] = id;
                                                                param2["Language"] = "DEFAULT";
                                                                param2["Name"] = keyName.Value;
                                                                param2["Value"] = val;
                                                                this.LanguageService.AddLanguage(param2);
                                                                id++;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }                                
                            }
                        }
                    }
                }
            }
        }
    }
}
