/*
 * Resolves a text string for a reference token.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface ITransportGSDTextBService
  {
    string GetTextByReference(JToken param);
  }
}
