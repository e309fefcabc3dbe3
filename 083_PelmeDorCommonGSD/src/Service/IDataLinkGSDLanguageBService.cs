/*
 * Deletes language entries as a list by string, or singly by token.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IDataLinkGSDLanguageBService
  {
    void DeleteLanguageList(string param);

    void DeleteLanguage(JToken param);
  }
}
