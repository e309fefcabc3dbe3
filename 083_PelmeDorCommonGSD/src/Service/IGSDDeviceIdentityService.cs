/*
 * Device identity records: add from a token, then get or delete them by a parent id string.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IGSDDeviceIdentityService
  {
    string AddIdentity(JToken param);

    JToken GetIdentityByParentId(string param);

    void DeleteIdentityByParentId(string param);
  }
}
