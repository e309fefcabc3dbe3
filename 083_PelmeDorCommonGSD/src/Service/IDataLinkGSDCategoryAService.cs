/*
 * Adds categories from a JArray or singly; only the single add returns a string.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IDataLinkGSDCategoryAService
  {
    void AddCategoryList(JToken addCategoryListParam, JArray categoryJArray);

    string AddCategory(JToken addCategoryParam, JToken categoryJToken);
  }
}
