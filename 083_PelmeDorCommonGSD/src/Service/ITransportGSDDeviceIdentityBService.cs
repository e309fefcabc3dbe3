/*
 * Fetches the device identity belonging to a parent id string.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface ITransportGSDDeviceIdentityBService
  {
    JToken GetIdentityByParentId(string param);
  }
}
