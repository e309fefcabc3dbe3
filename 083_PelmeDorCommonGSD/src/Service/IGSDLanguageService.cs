/*
 * Languages: add from a token, list by string, look up by a category token, and delete by string.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IGSDLanguageService
  {
    string AddLanguage(JToken param);

    JArray GetLanguageList(string param);

    JToken GetLanguageByCategory(JToken param);

    void DeleteLanguage(string param);
  }
}
