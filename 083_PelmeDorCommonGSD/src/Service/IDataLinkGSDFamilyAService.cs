/*
 * Adds one family record from a parameter token and a family token.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IDataLinkGSDFamilyAService
  {
    void AddFamily(JToken addFamilyParam, JToken familyJToken);
  }
}
