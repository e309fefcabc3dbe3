/*
 * Adds one category reference, deletes a list by string, and queries references by a category
 * token.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IGSDCategoryReferenceService
  {
    string AddReference(JToken param);

    void DeleteReferenceList(string param);

    JToken GetReferenceByCategory(JToken param);
  }
}
