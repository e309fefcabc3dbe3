/*
 * Adds language entries from a JArray or from a single token, each with a parameter token.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IDataLinkGSDLanguageAService
  {
    void AddLanguageList(JToken addLanguageListParam, JArray languageJArray);

    void AddLanguage(JToken addLanguageParam, JToken languageJToken);
  }
}
