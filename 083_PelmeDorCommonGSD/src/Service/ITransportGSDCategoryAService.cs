/*
 * Fetches a category as JSON from a parameter token.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface ITransportGSDCategoryAService
  {
    JToken GetCategory(JToken param);
  }
}
