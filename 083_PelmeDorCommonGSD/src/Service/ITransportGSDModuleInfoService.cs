/*
 * Fetches the module info belonging to a parent id string.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface ITransportGSDModuleInfoService
  {
    JToken GetInfoByParentId(string param);
  }
}
