/*
 * Fetches a device identity for a parameter token.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface ITransportGSDDeviceIdentityAService
  {
    JToken GetIdentity(JToken param);
  }
}
