/*
 * Returns one GSD file as JSON for a single string parameter.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IGSDFileBAHardwareService
  {
    JToken GetFile(string param);
  }
}
