/*
 * Returns a GSD file list token; GSDFileBCHardwareController forwards requests here.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IGSDFileBCHardwareService
  {
    JToken GetFileList(string param);
  }
}
