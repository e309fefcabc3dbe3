/*
 * Adds a GSD file list from a token and returns a JSON token.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IDataLinkGSDFileECService
  {
    JToken AddFileList(JToken param);
  }
}
