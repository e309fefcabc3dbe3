/*
 * Two steps on a shared context token, GetBackUpTarget and BackUp, both returning nothing.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IDataLinkGSDFileAAService
  {
    void GetBackUpTarget(JToken contextJToken);

    void BackUp(JToken contextJToken);
  }
}
