/*
 * Backs GSDTextController: add a text, get texts by GSD id, delete a list.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IGSDTextService
  {
    string AddText(JToken param);

    JToken GetTextByGSDId(JToken param);

    void DeleteTextList(string param);
  }
}
