/*
 * Looks up a language configuration entry by its value string.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IGSDLanguageConfigService
  {
    JToken GetLanguageByValue(string param);
  }
}
