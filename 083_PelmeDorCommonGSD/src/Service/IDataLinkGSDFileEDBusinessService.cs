/*
 * Business-level contract that deletes a GSD file list, returning a JSON result.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IDataLinkGSDFileEDBusinessService
  {
    JToken DeleteFileList(JToken param);
  }
}
