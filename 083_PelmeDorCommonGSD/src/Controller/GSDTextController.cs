/*
 * Exposes IGSDTextService under the "/GSD" controller path: AddText, GetTextByGSDId and
 * DeleteTextList each pass their parameter straight to the injected TextService and return its
 * result unchanged, with no checks of their own.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Service;
namespace PelmeDor.Common.GSD.Controller
{
  [AppController("/GSD")]
  public class GSDTextController
  {
    [AppResource("GSDTextService")]
    public IGSDTextService TextService;
    [AppUri("AddText")]
    public string AddText([AppParameter] JToken param)
    {
      return this.TextService.AddText(param);
    }
    [AppUri("GetTextByGSDId")]
    public JToken GetTextByGSDId([AppParameter] JToken param)
    {
      return this.TextService.GetTextByGSDId(param);
    }
    [AppUri("DeleteTextList")]
    public void DeleteTextList([AppParameter] string param)
    {
      this.TextService.DeleteTextList(param);
    }
  }
}
