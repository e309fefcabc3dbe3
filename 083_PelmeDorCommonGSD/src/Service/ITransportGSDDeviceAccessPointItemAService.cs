/*
 * Fetches one device access point item for a parameter token.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface ITransportGSDDeviceAccessPointItemAService
  {
    JToken GetDevice(JToken param);
  }
}
