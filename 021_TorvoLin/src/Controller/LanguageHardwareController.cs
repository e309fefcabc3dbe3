/*
 * Returns the language list from the injected hardware service at "/Hardware" GetLanguageList;
 * with LanguageHardwareServiceImpl a missing or empty list arrives as null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using TorvoLin.Service;

namespace TorvoLin.Controller
{
    [AppController("/Hardware")]
    public class LanguageHardwareController
    {
        [AppResource("LanguageHardwareService")]
        public ILanguageHardwareService LanguageService;

        [AppUri("GetLanguageList")]
        public JArray GetLanguageList()
        {
            return LanguageService.GetLanguageList();
        }
    }
}
