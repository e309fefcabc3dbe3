/*
 * Business-level contract returning the device list as a JArray.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface ITransportGSDDeviceAccessPointItemCBusinessService
  {
    JArray GetDeviceList();
  }
}
