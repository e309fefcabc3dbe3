/*
 * Pairs adding a language list from a JArray with deleting a list by string key.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IDataLinkGSDLanguageService
  {
    void AddLanguageList(JToken addLanguageListParam, JArray languageJArray);

    void DeleteLanguageList(string param);
  }
}
