/*
 * Module info records: add from a token, get or delete by parent id.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IGSDModuleInfoService
  {
    string AddInfo(JToken param);

    JToken GetInfoByParentId(string param);

    void DeleteInfoByParentId(string param);
  }
}
