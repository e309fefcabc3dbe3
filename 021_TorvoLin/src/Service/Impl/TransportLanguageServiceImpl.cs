/*
 * Translates keys through the injected LanguageHelper, either with the helper's one-argument call
 * or for a language named by the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.Config.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace TorvoLin.Service.Impl {

    [AppService(Name = "TransportLanguageService", Type = typeof(ITransportLanguageService))]
    public class TransportLanguageServiceImpl : ITransportLanguageService {

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        public string Translate(string param) {
            return this.LanguageHelper.Translate(param);
        }

        /// <summary>
        /// Returns null, without logging, when the token, its Language or its Key is null or empty;
        /// otherwise it returns Translate(key, lan). For example, {"Language":"en","Key":"Ok"}
        /// calls Translate("Ok", "en").
        /// </summary>
        public string TranslateByLanguage(JToken param) {
            String ret = null;
            if (param == null) {
                return ret;
            }
            String lan = param.Value<String>("Language");
            if (String.IsNullOrEmpty(lan)) {
                return ret;
            }
            String key = param.Value<String>("Key");
            if (String.IsNullOrEmpty(key)) {
                return ret;
            }
            ret = this.LanguageHelper.Translate(key, lan);
            return ret;
        }

        private static Logger log = NLog.LogManager.GetCurrentClassLogger();
    }
}
