/*
 * GSD file records: add from a token, list all, get by string key or by name, and delete by
 * string.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IGSDFileService
  {
    string AddFile(JToken param);

    JArray GetFileList();

    JToken GetFile(string param);

    JToken GetFileByName(string param);

    void DeleteFile(string param);
  }
}
