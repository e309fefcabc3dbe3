/*
 * Adds device access point items from a JArray or from a single token, each with a parameter
 * token.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IDataLinkGSDDeviceAccessPointItemAService
  {
    void AddDeviceList(JToken addDeviceListParam, JArray deviceJArray);

    void AddDevice(JToken addDeviceParam, JToken deviceJToken);
  }
}
