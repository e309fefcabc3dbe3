/*
 * Device access point items: add from a token, list or fetch one by string, and delete by string.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IGSDDeviceAccessPointItemService
  {
    string AddDevice(JToken param);

    JArray GetDeviceList(string param);

    JToken GetDevice(string param);

    void DeleteDevice(string param);
  }
}
