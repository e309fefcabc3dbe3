/*
 * Adds one category reference from a JSON token, returning a string.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IDataLinkGSDCategoryReferenceAService
  {
    string AddReference(JToken param);
  }
}
