/*
 * Category operations: add from a token returning a string, delete one or a list by string, look
 * up by GSD id, or list by string.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IGSDCategoryService
  {
    string AddCategory(JToken param);

    void DeleteCategory(string param);

    void DeleteCategoryList(string param);

    JToken GetCategoryByGSDId(JToken param);

    JArray GetCategoryList(string param);
  }
}
