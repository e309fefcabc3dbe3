/*
 * Deletes a GSD file described by a JSON token.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IDataLinkGSDFileBBService
  {
    void DeleteFile(JToken fileJToken);
  }
}
