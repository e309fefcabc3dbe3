/*
 * Adds one text reference from a JSON token, returning a string.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IDataLinkGSDTextReferenceAService
  {
    string AddReference(JToken param);
  }
}
