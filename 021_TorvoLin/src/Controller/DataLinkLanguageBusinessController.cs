/*
 * Receives a JSON array of languages at the AddLanguageList URI and hands it unchanged to the
 * injected data-link business service; nothing is checked or returned here.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using TorvoLin.Service;

namespace TorvoLin.Controller
{
    [AppController("/Business")]
    public class DataLinkLanguageBusinessController
    {
        [AppResource("DataLinkLanguageBusinessService")]
        public IDataLinkLanguageBusinessService LanguageService;

        [AppUri("AddLanguageList")]
        public void AddLanguageList([AppParameter]JArray languageJArray)
        {
            LanguageService.AddLanguageList(languageJArray);
        }
    }
}
