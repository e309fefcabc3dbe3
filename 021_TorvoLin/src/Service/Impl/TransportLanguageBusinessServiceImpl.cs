/*
 * Facade that passes translation requests straight through to the injected
 * TransportLanguageService and returns its results unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace TorvoLin.Service.Impl {

    [AppService(Name = "TransportLanguageBusinessService", Type = typeof(ITransportLanguageBusinessService))]
    public class TransportLanguageBusinessServiceImpl : ITransportLanguageBusinessService {

        [AppResource("TransportLanguageService")]
        public ITransportLanguageService LanguageService;

        public string Translate (string param) {
            return this.LanguageService.Translate(param);
        }

        /// <summary>
        /// Expects a token with Language and Key; the service below returns null when either one is
        /// missing.
        /// </summary>
        public string TranslateByLanguage (JToken param) {
            return this.LanguageService.TranslateByLanguage(param);
        }
    }
}
