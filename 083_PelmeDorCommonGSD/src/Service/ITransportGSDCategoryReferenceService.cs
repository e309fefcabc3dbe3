/*
 * Fetches category references for a category token.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface ITransportGSDCategoryReferenceService
  {
    JToken GetReferenceByCategory(JToken param);
  }
}
