/*
 * Exposes text reference operations under "/GSD/Text" by forwarding each request parameter
 * directly to the injected ReferenceService. Adding returns the service's string result, querying
 * by category returns its JSON, and deleting by parent id returns nothing.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Service;
namespace PelmeDor.Common.GSD.Controller
{
  [AppController("/GSD/Text")]
  public class GSDTextReferenceController
  {
    [AppResource("GSDTextReferenceService")]
    public IGSDTextReferenceService ReferenceService;
    [AppUri("AddReference")]
    public string AddReference([AppParameter] JToken param)
    {
      return this.ReferenceService.AddReference(param);
    }
    [AppUri("DeleteReferenceByParentId")]
    public void DeleteReferenceByParentId([AppParameter] string param)
    {
      this.ReferenceService.DeleteReferenceByParentId(param);
    }
    [AppUri("GetReferenceByCategory")]
    public JToken GetReferenceByCategory([AppParameter] JToken param)
    {
      return this.ReferenceService.GetReferenceByCategory(param);
    }
  }
}
