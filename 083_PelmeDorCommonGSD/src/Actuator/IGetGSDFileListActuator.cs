/*
 * Contract for fetching a GSD file list from a string parameter, returning JSON.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Actuator
{
  public interface IGetGSDFileListActuator
  {
    JToken GetFileList(string param);
  }
}
