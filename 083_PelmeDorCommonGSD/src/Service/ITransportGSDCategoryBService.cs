/*
 * Fetches a category for a given reference token.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface ITransportGSDCategoryBService
  {
    JToken GetCategoryByReference(JToken param);
  }
}
