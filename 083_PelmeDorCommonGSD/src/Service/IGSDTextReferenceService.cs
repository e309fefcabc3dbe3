/*
 * Text references: add from a token, delete by parent id, query by a category token; backs
 * GSDTextReferenceController.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IGSDTextReferenceService
  {
    string AddReference(JToken param);

    void DeleteReferenceByParentId(string param);

    JToken GetReferenceByCategory(JToken param);
  }
}
