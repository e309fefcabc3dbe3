/*
 * Serves the language choices under /Language. One endpoint returns the full list and the other
 * finds one entry by its string value; both delegate to the language service.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using ValriNia.P500.Service;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Controller
{
    [AppController("/Language")]
    public class LanguageConfigController
    {

        [AppResource("LanguageConfigService")]
        public ILanguageConfigService LanguageService;

        [AppUri("GetLanguageList")]
        public JArray GetLanguageList()
        {
            return this.LanguageService.GetLanguageList();
        }

       
        /// <summary>
        /// With the language service registered under this name, a value that matches no entry
        /// yields null.
        /// </summary>
        [AppUri("GetLanguageByValue")]
        public JToken GetLanguageByValue([AppParameter]string param)
        {
            return this.LanguageService.GetLanguageByValue(param);
        }

    }
}
