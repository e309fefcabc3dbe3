/*
 * Fetches the family record for a parent id string.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface ITransportGSDFamilyService
  {
    JToken GetFamilyByParentId(string param);
  }
}
