/*
 * Adds a batch of GSD files supplied as a JArray.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IDataLinkGSDFileEBService
  {
    void AddFileList(JArray param);
  }
}
