/*
 * Exposes text operations under the "/Language" path, each delegating straight to the injected
 * ILanguageService, whose "LanguageService" name matches the AppService name on
 * LanguageServiceImpl.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using TorvoLin.Service;

namespace TorvoLin.Controller
{
    [AppController("/Language")]
    public class LanguageController
    {
        [AppResource("LanguageService")]
        public ILanguageService LanguageService;

        [AppUri("AddText")]
        public void AddText([AppParameter]JToken param)
        {
            LanguageService.AddText(param);
        }

        [AppUri("UpdateText")]
        public void UpdateText([AppParameter]JToken param)
        {
            LanguageService.UpdateText(param);
        }

        /// <summary>
        /// With LanguageServiceImpl the result is null when no row matches the Language and Name in
        /// the request.
        /// </summary>
        [AppUri("GetTextByName")]
        public JToken GetTextByName([AppParameter]JToken param)
        {
            return LanguageService.GetTextByName(param);
        }

        [AppUri("DeleteAll")]
        public void DeleteAll()
        {
            LanguageService.DeleteAll();
        }

        /// <summary>
        /// True only when the store holds no text rows at all.
        /// </summary>
        [AppUri("IsEmpty")]
        public bool IsEmpty()
        {
            return LanguageService.IsEmpty();
        }
    }
}
