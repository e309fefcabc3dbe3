/*
 * Deletes device access point items as a list by string, or singly by token.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IDataLinkGSDDeviceAccessPointItemBService
  {
    void DeleteDeviceList(string param);

    void DeleteDevice(JToken param);
  }
}
