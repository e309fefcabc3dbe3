/*
 * Declares adding languages, listing them by string, looking one up by a category token, and
 * deleting one.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDLanguageService
    {
        string AddLanguage(JToken param);

        JArray GetLanguageList(string param);

        JToken GetLanguageByCategory(JToken param);

        void DeleteLanguage(string param);
    }
}
