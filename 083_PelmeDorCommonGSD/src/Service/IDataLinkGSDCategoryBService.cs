/*
 * Deletes categories as a list by string key, or singly by token.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IDataLinkGSDCategoryBService
  {
    void DeleteCategoryList(string param);

    void DeleteCategory(JToken param);
  }
}
