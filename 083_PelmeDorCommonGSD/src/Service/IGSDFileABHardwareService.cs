/*
 * Returns a GSD file's JSON by name; backs GSDFileABHardwareController.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IGSDFileABHardwareService
  {
    JToken GetFileByName(string param);
  }
}
