/*
 * Adds texts as a list from a JArray, or singly from a token.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IDataLinkGSDTextAService
  {
    void AddTextList(JToken addTextListParam, JArray textJArray);

    void AddText(JToken addTextParam, JToken textJToken);
  }
}
