/*
 * Returns the device access point view as a JSON array, with no parameters.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IGSDDeviceAccessPointItemViewService
  {
    JArray GetDeviceList();
  }
}
