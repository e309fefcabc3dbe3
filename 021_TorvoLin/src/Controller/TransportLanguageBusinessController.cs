/*
 * Offers two translation URIs that pass the request straight to the injected transport business
 * service: Translate takes a plain string key, TranslateByLanguage a JSON token.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using TorvoLin.Service;

namespace TorvoLin.Controller
{
    /// <summary>
    /// Shares the "/Business" path with DataLinkLanguageBusinessController; their URIs differ.
    /// </summary>
    [AppController("/Business")]
    public class TransportLanguageBusinessController
    {
        [AppResource("TransportLanguageBusinessService")]
        public ITransportLanguageBusinessService LanguageService;

        [AppUri("Translate")]
        public string Translate([AppParameter]string param)
        {
            return LanguageService.Translate(param);
        }

        [AppUri("TranslateByLanguage")]
        public string TranslateByLanguage([AppParameter]JToken param)
        {
            return LanguageService.TranslateByLanguage(param);
        }
    }
}
