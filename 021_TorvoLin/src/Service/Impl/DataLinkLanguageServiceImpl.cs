/*
 * Splits a JSON list of languages into per-language text lists. Each list is passed to the
 * DataLinkTextService together with the language name and its default flag.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace TorvoLin.Service.Impl {

    [AppService(Name = "DataLinkLanguageService", Type = typeof(IDataLinkLanguageService))]
    public class DataLinkLanguageServiceImpl : IDataLinkLanguageService {

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkTextService")]
        public IDataLinkTextService TextService;

        /// <summary>
        /// A null or empty array only logs the start and end messages. Each element is handled on
        /// its own, so one bad language does not stop the rest.
        /// </summary>
        public void AddLanguageList(JArray languageJArray) {
            log.Debug("添加语言列表...");
            if (languageJArray != null && languageJArray.Count > 0) {
                foreach (JToken language in languageJArray) {
                    this.AddLanguage(language);
                }
            }
            log.Debug("添加完成");
        }

        public void AddLanguage (JToken languageJToken) {
            log.Debug("添加语言...");
            if (languageJToken == null) {
                log.Debug("添加完成");
                return;
            }
            String languageName = languageJToken.Value<String>("Name");
            Boolean isDefault = languageJToken.Value<Boolean>("IsDefault");
            JArray textJArray = languageJToken["TextList"] as JArray;
            // The text list is checked before the name, so a language with no TextList returns
            // without logging an error even if its name is missing.
            if (textJArray == null || textJArray.Count < 1) {
                log.Debug("添加完成");
                return;
            }
            if (String.IsNullOrEmpty(languageName)) {
                log.Error("语言类型不允许为空");
                log.Debug("添加完成");
                return;
            }
            // Example: a language with Name en and IsDefault true becomes
            // {"Language":"en","IsDefault":true}, the shape that AddText reads.
            JToken param = new JObject();
            param["Language"] = languageName;
            param["IsDefault"] = isDefault;
            this.TextService.AddTextList(param, textJArray);
            log.Debug("添加完成");
        }

        private static Logger log = NLog.LogManager.GetCurrentClassLogger();
    }
}
