/*
 * Returns a JArray of GSD files for one string parameter.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IGSDFileBBHardwareService
  {
    JArray GetFileList(string param);
  }
}
