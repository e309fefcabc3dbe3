/*
 * Resolves a text string from a parameter token.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface ITransportGSDTextAService
  {
    string GetText(JToken param);
  }
}
