/*
 * Fetches one GSD file as JSON for a string parameter.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface ITransportGSDFileBService
  {
    JToken GetFile(string param);
  }
}
