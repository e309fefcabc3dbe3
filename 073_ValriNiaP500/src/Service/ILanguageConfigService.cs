/*
 * Declares a parameterless language list and a lookup of one entry by value.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Service
{
    public interface ILanguageConfigService
    {
        JArray GetLanguageList();
        JToken GetLanguageByValue(string param);
    }
}
