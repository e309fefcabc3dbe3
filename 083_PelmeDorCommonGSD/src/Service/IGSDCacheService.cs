/*
 * Buffer store: add from a token, delete or fetch by string key.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IGSDCacheService
  {
    void AddBuffer(JToken param);

    void DeleteBuffer(string param);

    JToken GetBuffer(string param);
  }
}
