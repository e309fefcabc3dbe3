/*
 * Fetches text references for a category token.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface ITransportGSDTextReferenceService
  {
    JToken GetReferenceByCategory(JToken param);
  }
}
