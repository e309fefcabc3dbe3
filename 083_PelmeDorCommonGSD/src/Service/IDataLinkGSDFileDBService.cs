/*
 * Deletes the GSD files listed in a JSON array.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IDataLinkGSDFileDBService
  {
    void DeleteFileList(JArray param);
  }
}
