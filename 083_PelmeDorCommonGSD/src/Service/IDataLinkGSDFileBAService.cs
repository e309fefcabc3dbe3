/*
 * Adds a GSD file described by a JSON token.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IDataLinkGSDFileBAService
  {
    void AddFile(JToken fileJToken);
  }
}
