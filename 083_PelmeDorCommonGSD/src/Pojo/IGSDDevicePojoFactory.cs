/*
 * Builds a GSDDevicePojo from a JSON array.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Pojo
{
  public interface IGSDDevicePojoFactory
  {
    GSDDevicePojo Generate(JArray param);
  }
}
