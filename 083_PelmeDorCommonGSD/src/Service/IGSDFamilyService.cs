/*
 * Family records: add from a token, get or delete by parent id.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IGSDFamilyService
  {
    string AddFamily(JToken param);

    JToken GetFamilyByParentId(string param);

    void DeleteFamilyByParentId(string param);
  }
}
